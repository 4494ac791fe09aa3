/*
 * Spawns the first patient at this object's position and rotation when it awakes.
 */
using UnityEngine;

public class PatientSpawner : MonoBehaviour
{
    [SerializeField] private PatientsManager _patientsManager = null;

    private void Awake()
    {
        _patientsManager.InstantiatePatient(transform.position, transform.rotation);
    }
}
