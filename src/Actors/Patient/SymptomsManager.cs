using UnityEngine;

/*
Gère la génération des symptoms
 */
public class SymptomsManager : MonoBehaviour
{
    [SerializeField]
    [TextArea]
    private string[] _symptomsText = null;

    public string[] SymptomsText
    {
        get => _symptomsText;
    }
}
