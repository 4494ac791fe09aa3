using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Put on each answer button. IsGood is set by AnswerGenerator before the button is shown.
/// </summary>
public class IAction : MonoBehaviour
{
    public bool IsGood { get { return _isGood; } set { _isGood = value; } }
    public AnswerGenerator AnswerGenerator { get { return _answerGenerator; } set { this._answerGenerator = value; } }
    private bool _isGood = false;
    [SerializeField] private Score _score = null;
    [SerializeField] private AnswerGenerator _answerGenerator = null;
    [SerializeField] private PatientsManager _patientManager = null;
    [SerializeField] private Transform _spawnPos = null;
    [SerializeField] private AudioSource _audioSource = null;
    [SerializeField] private AudioClip _goodAnswer = null;
    [SerializeField] private AudioClip _badAnswer = null;

    public void ButtonPress()
    {
        //Remet à 0 le texte et enlève le boutton
        for (int i = 0; i < _answerGenerator.AnswerText.Length; i++)
        {
            _answerGenerator.AnswerText[i].text = string.Empty;
            _answerGenerator.AnswerButton[i].gameObject.SetActive(false);
        }

        //Defini si la réponse est bonne ou pas
        if (_isGood)
        {
            Debug.Log("GOOD");
            // In this branch _isGood is true, so Victoire is set to true.
            _score.Victoire = _isGood;

            //Joue un son
            _audioSource.PlayOneShot(_goodAnswer);

            //Despawn le patient et fait despawn un nouvew patient
            Destroy(_patientManager.Patient.gameObject);
            _patientManager.InstantiatePatient(_spawnPos.position, _spawnPos.rotation);
        }
        else
        {
            Debug.Log("Not GOOD");
            // In this branch _isGood is false, so Defaite is set to true.
            _score.Defaite = !_isGood;

            //Joue un son
            _audioSource.PlayOneShot(_badAnswer);

            //Despawn le patient et fait despawn un nouvew patient
            Destroy(_patientManager.Patient.gameObject);
            _patientManager.InstantiatePatient(_spawnPos.position, _spawnPos.rotation);
        }
    }
}
