/*
 * Displays the disease list from PatientsManager as a book of two-page spreads, four entries per
 * spread, each with its name and symptom lines. Start writes the first spread and computes how
 * many spreads exist. OnUpdate, driven by GameManager's Dictionnary event, toggles the book on the
 * P key and shows only the page-turn buttons that lead somewhere. TurnRightPage and TurnLeftPage
 * move _pageNumber and rewrite the slots from the entry at offset 4 × (_pageNumber - 1). _deceases
 * and _symptomes are indexed in parallel, slot by slot.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EncyclopedieManager : MonoBehaviour
{
    [SerializeField] private PatientsManager _patientManager = null;
    [SerializeField] private GameManager _gameManager = null;
    [SerializeField] private GameObject _encyclopedieUI = null;
    [SerializeField] private GameObject _boutonGauche = null;
    [SerializeField] private GameObject _boutonDroit = null;
    [SerializeField] private Image _boutonEncyclo = null;
    [SerializeField] private Image _encyclopedieFont = null;
    [SerializeField] private Sprite _bookOpen = null;
    [SerializeField] private Sprite _bookClose = null;
    [SerializeField] private TextMeshProUGUI[] _deceases = null;
    [SerializeField] private TextMeshProUGUI[] _symptomes = null;
    [SerializeField] private TextMeshProUGUI _page1 = null;
    [SerializeField] private TextMeshProUGUI _page2 = null;
    [SerializeField] private AudioSource _audioSource = null;
    [SerializeField] private AudioClip _turnPage = null;

    private bool _affichage = false;
    /// <summary>
    /// Spread index starting at 1; _nombrepage1 and _nombrepage2 are the printed numbers of its
    /// left and right pages, always 2 × _pageNumber - 1 and 2 × _pageNumber.
    /// </summary>
    private int _pageNumber = 1;
    private int _pageNumberMax;
    private int _nombreMaladie = 0;
    private int _nombrepage1 = 1;
    private int _nombrepage2 = 2;

    private void Awake()
    {
        _nombreMaladie = _patientManager.DeceaseAndCause.Length;
        for(int i = 0; i < _symptomes.Length; i++)
        {
            // Clearing happens in Awake because Start appends symptom lines with +=, so the text
            // must already be empty when Start runs.
            _symptomes[i].text = string.Empty;
        }
    }

    private void Start()
    {
        _gameManager.Dictionnary += OnUpdate;
        _gameManager.Pause += IsPaused;

        //Initie le dictionnaire
        for (int i = 0; i < _deceases.Length && i < _patientManager.DeceaseAndCause.Length; i++)
        {
            _deceases[i].text = _patientManager.DeceaseAndCause[i]._deceases;
            for(int j = 0; j < _patientManager.DeceaseAndCause[i]._symptoms.Length; j++)
            {
                _symptomes[i].text += _patientManager.DeceaseAndCause[i]._symptoms[j] + "\n";
            }
        }

        //Defini le nombre de page qu'il y a dans l'encyclopedie
        int modPageNumberMax = _nombreMaladie % 4;
        //S'il y a un reste à la division d'entiers
        if (modPageNumberMax == 0)
        {
            _pageNumberMax = _nombreMaladie / 4;
        }
        else
        {
            _pageNumberMax = (_nombreMaladie - modPageNumberMax) / 4 + 1;
        }
    }

    private void IsPaused(bool value)
    {
        if (!value)
        {
            _gameManager.Dictionnary += OnUpdate;
        }
        else _gameManager.Dictionnary -= OnUpdate;
    }

    private void OnUpdate()
    {
        //Ouvre ou ferme le livre avec la touche P
        if (Input.GetKeyDown(KeyCode.P))
        {
            ShowBook();
        }

        //Affiches les boutons en fonction du nombre de page
        if (_pageNumberMax == 1)
        {
            _boutonGauche.SetActive(false);
            _boutonDroit.SetActive(false);
        }
        else if (_pageNumber == 1)
        {
            _boutonGauche.SetActive(false);
            _boutonDroit.SetActive(true);
        }
        else if (_pageNumber >= _pageNumberMax)
        {
            _boutonDroit.SetActive(false);
            _boutonGauche.SetActive(true);
        }
        else
        {
            _boutonDroit.SetActive(true);
            _boutonGauche.SetActive(true);
        }
    }

    //Change la la couverture du livre
    public void ShowBook()
    {
        // Both branches play the same page sound; only the panel, the flag and the button sprite
        // differ.
        if (!_affichage)
        {
            _audioSource.PlayOneShot(_turnPage);
            _encyclopedieUI.SetActive(true);
            _affichage = true;
            _boutonEncyclo.sprite = _bookOpen;
        }
        else
        {
            _audioSource.PlayOneShot(_turnPage);
            _encyclopedieUI.SetActive(false);
            _affichage = false;
            _boutonEncyclo.sprite = _bookClose;
        }
    }

    //Permet d'aller sur la page à droite si elle exites
    public void TurnRightPage()
    {
        _pageNumber++;
        _nombrepage1 += 2;
        _nombrepage2 += 2;
        _audioSource.PlayOneShot(_turnPage);
        // Every slot is emptied first so that a partly filled last spread leaves its unused slots
        // blank instead of showing the previous spread. Example with 10 entries: spread 3 starts
        // at entry 8 and fills two slots.
        for (int i = 0; i < _symptomes.Length;  i++)
        {
            _symptomes[i].text = string.Empty;
            _deceases[i].text = string.Empty;
        }
        for (int i = 0; i < _deceases.Length && i + 4 * (_pageNumber - 1) < _patientManager.DeceaseAndCause.Length; i++)
        {
            _deceases[i].text = _patientManager.DeceaseAndCause[i + 4 * (_pageNumber - 1)]._deceases;
            for (int j = 0; j < _patientManager.DeceaseAndCause[i + 4 * (_pageNumber - 1)]._symptoms.Length; j++)
            {
                _symptomes[i].text += _patientManager.DeceaseAndCause[i + 4 * (_pageNumber - 1)]._symptoms[j] + "\n";
            }
        }

        _page1.text = _nombrepage1.ToString();
        _page2.text = _nombrepage2.ToString();
    }

    //Permet d'aller sur la page à gauche si elle exites
    public void TurnLeftPage()
    {
        _pageNumber--;
        _nombrepage1 -= 2;
        _nombrepage2 -= 2;
        _audioSource.PlayOneShot(_turnPage);
        for (int i = 0; i < _symptomes.Length; i++)
        {
            _symptomes[i].text = string.Empty;
        }
        // This loop writes every slot with no bound on the entry count, relying on earlier spreads
        // being full. The symptom texts are cleared first because they are appended to, while each
        // name is simply overwritten.
        for (int i = 0; i < _deceases.Length; i++)
        {
            _deceases[i].text = _patientManager.DeceaseAndCause[i + 4 * (_pageNumber - 1)]._deceases;
            for (int j = 0; j < _patientManager.DeceaseAndCause[i + 4 * (_pageNumber - 1)]._symptoms.Length; j++)
            {
                _symptomes[i].text += _patientManager.DeceaseAndCause[i + 4 * (_pageNumber - 1)]._symptoms[j] + "\n";
            }
        }

        _page1.text = _nombrepage1.ToString();
        _page2.text = _nombrepage2.ToString();
    }

    private void OnDestroy()
    {
        _gameManager.Dictionnary -= OnUpdate;
        _gameManager.Pause -= IsPaused;
    }
}
