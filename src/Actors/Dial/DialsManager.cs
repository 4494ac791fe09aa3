/*
 * Holds four inspector-set arrays of dialogue lines, patient and player, each split into start and
 * end lines, and exposes each one through a read-only property. The getters return the arrays
 * themselves, so callers can change their elements.
 */
using UnityEngine;
using UnityEngine.UI;

/*
Gère la générationdes dialogues entre le medecin et le patient
 */
public class DialsManager : MonoBehaviour
{
    [SerializeField]
    private string[] _patientDialStartText;
    [SerializeField]
    private string[] _patientDialEndText;
    [SerializeField]
    private string[] _playerDialStartText;
    [SerializeField]
    private string[] _playerDialEndText;

    public string[] PatientDialsStartText
    {
        get => _patientDialStartText;
    }

    public string[] PlayerDialsStartText
    {
        get => _playerDialStartText;
    }

    public string[] PatientDialsEndText
    {
        get => _patientDialEndText;
    }

    public string[] PlayerDialsEndText
    {
        get => _playerDialEndText;
    }
}
