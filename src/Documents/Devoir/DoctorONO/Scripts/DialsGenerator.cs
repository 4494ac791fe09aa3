/*
 * Shows the patient's complaint as a sequence of speech lines, one every _waitTime seconds, then
 * hands over to AnswerGenerator. GameManager's DialsUpdate runs OnUpdate. When PatientsManager
 * raises GenerateDials, the first _repeatDials symptoms are wrapped in random start and end
 * phrases and queued in _textList, the symptoms are copied to Symptoms, and the first line is
 * shown. Later lines pop from the queue as their time stamps pass. After the last one, the box is
 * hidden and GenerateAnswer is called.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using UnityEngine;

public class DialsGenerator : MonoBehaviour
{
    public int RepeatDials { get { return _repeatDials; } }
    public List<string> Symptoms { get { return _symptomsList; } }
    public bool TimeStarted { get { return _timeStarted; } }

    [SerializeField] private DialsManager _dialsManager = null;
    [SerializeField] private PatientsManager _patientManager = null;
    [SerializeField] private AnswerGenerator _answerGenerator = null;
    [SerializeField] private GameManager _gameManager = null;
    [SerializeField] private TextMeshProUGUI _text = null;
    [SerializeField] private Image _image = null;
    [SerializeField] private int _repeatDials = 3;
    [SerializeField] private float _waitTime = 1f;

    private List<string> _symptomsList = null;
    private List<string> _textList = null;
    private float _timeStamp = 0f;
    private bool _timeStarted = false;
    /// <summary>
    /// Length of the gap, in seconds, during which the text is blanked just before the next line
    /// replaces it.
    /// </summary>
    private float _blankThreshold = 0.01f; //laisse un blanc entre chaques dialogue

    private void Start()
    {
        _image.enabled = false;
        _gameManager.Pause += IsPause;
        _gameManager.DialsUpdate += OnUpdate;
        _symptomsList = new List<string>();
        _textList = new List<string>();
    }

    //Gere si le jeu est en pause
    private void IsPause(bool value)
    {
        if (!value)
        {
            _gameManager.DialsUpdate += OnUpdate;
        }
        else _gameManager.DialsUpdate -= OnUpdate;
    }

    //Genere une liste de dial et récupère des symptomes aléatoire
    private void GenerateList()
    {
        for (int i = 0; i < _repeatDials; i++)
        {
            int randomStart = Random.Range(0, _dialsManager.PatientDialsStartText.Length);
            int randomEnd = Random.Range(0, _dialsManager.PatientDialsEndText.Length);
            // Reads Patient.Symptoms by index, so the patient needs at least _repeatDials
            // symptoms.
            string dialText = _dialsManager.PatientDialsStartText[randomStart] + " " + _patientManager.Patient.Symptoms[i] + " " + _dialsManager.PatientDialsEndText[randomEnd];
            _symptomsList.Add(_patientManager.Patient.Symptoms[i]);
            _textList.Add(dialText);
        }
        OnTriggerEventDials();
    }

    //Affiche les dials
    private void OnTriggerEventDials()
    {
        _image.enabled = true;
        _text.text = _textList[0];
        _timeStarted = true;
        _timeStamp = Time.time + _waitTime;
        // Shows the front of the queue and then removes it, so the count left decides in OnUpdate
        // whether another line follows.
        _textList.RemoveAt(0);
    }

    private void OnUpdate()
    {
        if (_patientManager.GenerateDials)
        {
            _symptomsList.Clear();
            GenerateList();
            // The flag is cleared right after use so the list is built once per patient rather
            // than every frame.
            _patientManager.GenerateDials = false;
        }

        if (_timeStarted)
        {
            if(Time.time >= _timeStamp)
            {
                if(_textList.Count > 0)
                {
                    OnTriggerEventDials();
                }
                else
                {
                    // Example with _repeatDials 3 and _waitTime 1 starting at time t: lines appear
                    // at t, t+1 and t+2, each blanked 0.01 s before its successor, and the answers
                    // appear at t+3.
                    _answerGenerator.GenerateAnswer();
                    _timeStarted = false;
                    _textList.Clear();
                    _text.text = string.Empty;
                    _image.enabled = false;
                }
            }
            else if(Time.time >= _timeStamp - _blankThreshold)
            {
                _text.text = string.Empty;
            }
            
        }
    }

    private void OnDestroy()
    {
        _gameManager.DialsUpdate -= OnUpdate;
        _gameManager.Pause -= IsPause;
    }
}
