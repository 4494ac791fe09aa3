/*
 * Spawns a patient from a randomly chosen prefab and gives it a randomly chosen illness entry,
 * linking the new instance back to this manager. Start subscribes to the GameManager's
 * PatientUpdate and Pause events. Pausing detaches the update handler and unpausing reattaches it.
 * OnDestroy removes both subscriptions. Each spawn also raises the GenerateDials flag.
 */
using UnityEngine;

/*
Gère la génération des patients et dialogues entre le medecin et le patient
 */
public class PatientsManager : MonoBehaviour
{
    [SerializeField]
    private PatientController[] _patients;
    [SerializeField]
    private DeceaseAndCause[] _deceaseAndCause;
    [SerializeField]
    private TimerManager _timerManager = null;
    [SerializeField]
    private GameManager _gameManager = null;
    private PatientController _patient = null;
    private int randomType = 0;
    private int randomSymptoms = 0;
    private bool _generateDials = false;

    private float _timeStamp = 0.0f;
    private float _waitTime = 1.0f;
    private bool _isTimePass = false;

    public PatientController Patient
    {
        get => _patient;

        set
        {
            _patient = value;
        }
    }

    public DeceaseAndCause[] DeceaseAndCause
    {
        get => _deceaseAndCause;
    }

    public bool GenerateDials
    {
        get => _generateDials;

        set => _generateDials = value;
    }

    private void Start()
    {
        _gameManager.PatientUpdate += OnUpdate;
        _gameManager.Pause += IsPaused;
    }

    private void IsPaused(bool value)
    {
        if (value)
        {
            _gameManager.PatientUpdate -= OnUpdate;
        }
        else
            _gameManager.PatientUpdate += OnUpdate;
    }

    public void InstantiatePatient(Vector3 pos, Quaternion rot)
    {
        // Integer Random.Range excludes its maximum, so with two prefabs the index is 0 or 1.
        int randomPatientGender = Random.Range(0, _patients.Length);

        //Malade(type)
        randomType = Random.Range(0, _deceaseAndCause.Length);
        DeceaseAndCause deceaseAndCause = _deceaseAndCause[randomType];

        //Symptome(custom symptoms de chaque malade)
        randomSymptoms = Random.Range(1, deceaseAndCause._symptoms.Length);

        #region[temp generation]
        /////Generation Dialogues///////
        _generateDials = true;

        /////Generation patient///////
        _patient = Instantiate(_patients[randomPatientGender], pos, rot);
        _patient.PatientsManager = this;
        // Type and Symptoms come from the same entry picked above, so the illness and its symptoms
        // always match.
        _patient.Type = _deceaseAndCause[randomType]._deceases;
        // The whole symptom array of the chosen entry is passed, not only randomSymptoms entries.
        _patient.Symptoms = deceaseAndCause._symptoms;
        #endregion
    }

    private void OnUpdate()
    {
    }

    private void OnDestroy()
    {
        // Without these removals, the GameManager's events would still hold handlers of a
        // destroyed object.
        _gameManager.PatientUpdate -= OnUpdate;
        _gameManager.Pause -= IsPaused;
    }
}
