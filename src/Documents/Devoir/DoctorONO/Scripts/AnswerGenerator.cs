/*
 * Fills the answer buttons with one correct diagnosis for the current patient and wrong ones for
 * the other buttons. Each answer is built from random start and end phrases taken from
 * DialsManager. GenerateAnswer re-enables every button, picks a DeceaseAndCause entry matching the
 * patient's type and writes it on a random button, which is flagged good through its IAction. The
 * remaining empty slots are then filled with other entries. _answersText and _answersButton are
 * indexed in parallel, so they must have the same length.
 */
using UnityEngine.UI;
using TMPro;
using UnityEngine;

public class AnswerGenerator : MonoBehaviour
{
    public Button[] AnswerButton { get { return _answersButton; } set { this._answersButton = value; } }
    public TextMeshProUGUI[] AnswerText { get { return _answersText; } set { this._answersText = value; } }

    [SerializeField] private TextMeshProUGUI[] _answersText = null;
    [SerializeField] private Button[] _answersButton = null;
    [SerializeField] private DialsGenerator _dialsGenerator = null;
    [SerializeField] private DialsManager _dialsManager = null;
    [SerializeField] private GameManager _gameManager = null;
    [SerializeField] private PatientsManager _patientsManager = null;
    private int _tempValue = 0;
    private bool _isFinished = false;

    private void Start()
    {
        _gameManager.AnswerUpdate += OnUpdate;
        _gameManager.Pause += IsPause;

        //Remet à 0 le texte et enlève le boutton
        for(int i = 0; i < _answersText.Length; i++)
        {
            _answersText[i].text = string.Empty;
            _answersButton[i].gameObject.SetActive(false);
        }
    }

    //Gére la pause
    private void IsPause(bool value)
    {
        // Pausing removes OnUpdate from AnswerUpdate and resuming adds it back, so the handler
        // only runs while the game is unpaused.
        if (!value)
        {
            _gameManager.AnswerUpdate += OnUpdate;
        }
        else _gameManager.AnswerUpdate -= OnUpdate;
    }

    //Génére la réponse
    public void GenerateAnswer()
    {
        //Remet à 0 le texte et réactive les bouttons
        for (int i = 0; i < _answersText.Length; i++)
        {
            _answersText[i].text = string.Empty;
            _answersButton[i].gameObject.SetActive(true);
            // Every flag is cleared before a new round so the good flag from the previous patient
            // cannot stay on a button that now holds a wrong answer.
            _answersButton[i].GetComponent<IAction>().IsGood = false;
        }

        // The int overload of Random.Range excludes the upper bound, so the index is always valid.
        // The method calls itself until the pick matches the patient's type, so the list must hold
        // at least one such entry.
        int randomInt = Random.Range(0, _patientsManager.DeceaseAndCause.Length);

        //Check s'il ne génére pas une réponse
        if (_patientsManager.DeceaseAndCause[randomInt]._deceases != _patientsManager.Patient.Type)
        {
            //Recommence la fonction
            GenerateAnswer();
        }
        else if (_patientsManager.DeceaseAndCause[randomInt]._deceases == _patientsManager.Patient.Type)
        {
            //Si oui start la fonction GetAnswer
            _tempValue = randomInt;
            GetAnswer();
        }
    }

    //Génére deux phrase et choisi une réponse parmis les deux + 3 fausses réponses
    private void GetAnswer()
    {
        int randomButton = Random.Range(0, _answersButton.Length);
        int randomStart = Random.Range(0, _dialsManager.PlayerDialsStartText.Length);
        int randomEnd = Random.Range(0, _dialsManager.PlayerDialsEndText.Length);

        // No space separates the type from the end phrase, so any spacing must come from the end
        // phrase itself.
        _answersText[randomButton].text = _dialsManager.PlayerDialsStartText[randomStart] + " " + _patientsManager.Patient.Type + _dialsManager.PlayerDialsEndText[randomEnd];
        _answersButton[randomButton].GetComponent<IAction>().IsGood = true;

        //Génére 3 mauvaises réponses
        GenerateRandomAnswer();
    }

    //Génére trois fausse réponse 
    private void GenerateRandomAnswer()
    {
        // generativNumber counts slots handled, both filled and skipped, so it stays equal to i
        // and each wrong answer lands in slot i. Example with four buttons and the good answer in
        // slot 1: i=0 fills slot 0 (count 1), i=1 skips (count 2), i=2 fills slot 2, i=3 fills
        // slot 3.
        int generativNumber = 0;

        for(int i = 0; i < _answersText.Length; i++)
        {
            //S'assure de générer les trois fausses réponses
            if(generativNumber < 4 && _answersText[i].text == string.Empty)
            {
                int randomInt = Random.Range(0, _patientsManager.DeceaseAndCause.Length);
                int randomStart = Random.Range(0, _dialsManager.PlayerDialsStartText.Length);
                int randomEnd = Random.Range(0, _dialsManager.PlayerDialsEndText.Length);
                string answerText = _dialsManager.PlayerDialsStartText[randomStart] + " " + _patientsManager.DeceaseAndCause[randomInt]._deceases + _dialsManager.PlayerDialsEndText[randomEnd];
                //S'assure de ne pas généré de mauvaise réponse
                while (_patientsManager.DeceaseAndCause[randomInt]._deceases == _patientsManager.Patient.Type)
                {
                    // Only the disease is re-rolled; the start and end phrases picked above are
                    // kept. Wrong answers are not compared with each other, so two can name the
                    // same disease.
                    randomInt = Random.Range(0, _patientsManager.DeceaseAndCause.Length);
                    answerText = _dialsManager.PlayerDialsStartText[randomStart] + " " + _patientsManager.DeceaseAndCause[randomInt]._deceases + _dialsManager.PlayerDialsEndText[randomEnd];
                }
                _answersText[generativNumber].text = answerText;
                generativNumber++;
            }
            else if(generativNumber < 3 && _answersText[i].text != string.Empty)
            {
                generativNumber++;
            }
        }
    }

    
    private void OnUpdate()
    {
    }

    private void OnDestroy()
    {
        _gameManager.AnswerUpdate -= OnUpdate;
        _gameManager.Pause -= IsPause;
    }
}

[System.Serializable]
public class DeceaseAndCause
{
    public string _deceases = null;
    [TextArea]
    public string[] _symptoms = null;

    public DeceaseAndCause(string type, string[] symptoms)
    {
        this._deceases = type;
        this._symptoms = symptoms;
    }
}
