/*
 * Holds one patient's type, symptom list and owning PatientsManager, all set from outside through
 * the properties, and on Start tints the patient's renderer with a random color.
 */
using UnityEngine;

public class PatientController : MonoBehaviour
{
    public string Type { get { return _type; } set { _type = value; } }
    public string[] Symptoms { get { return _symptoms; } set { _symptoms = value; } }
    public PatientsManager PatientsManager { get { return _patientsManager; } set { _patientsManager = value; } }

    [SerializeField] private Renderer _mat = null;
    private PatientsManager _patientsManager = null;
    private string _type = string.Empty;
    private string[] _symptoms = null;

    private  void Start()
    {
        //Donne une couleur aléatoire au patient
        Color randomColor = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
        // The three-argument Color keeps alpha at 1, and each channel is drawn from 0 to 1.
        _mat.sharedMaterial.color = randomColor;
    }
}
