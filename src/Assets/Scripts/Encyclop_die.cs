/*
 * Shows an in-game encyclopedia of diseases and their symptoms, read from the PatientsManager's
 * DeceaseAndCause entries and laid out on a two-page spread of label slots. Awake clears the
 * symptom labels, and Start fills the first spread and works out the page count. OnUpdate is
 * subscribed to the GameManager's Dictionnary event; it handles the P key, which toggles the panel
 * through Affichaque, and shows or hides the left and right arrows. A Pause event of true detaches
 * OnUpdate and false reattaches it. The page-turn methods move through the entries four at a time
 * and update the printed page numbers.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class Encyclopédie : MonoBehaviour
{
    [SerializeField] private PatientsManager _patientManager;
    [SerializeField] private GameManager _gameManager;
    [SerializeField] private GameObject _encyclopedieUI;
    [SerializeField] private GameObject _boutonGauche;
    [SerializeField] private GameObject _boutonDroit;
    [SerializeField] private Image _boutonEncyclo;
    [SerializeField] private Image _encyclopedieFont;
    [SerializeField] private Sprite _bookOpen;
    [SerializeField] private Sprite _bookClose;
    [SerializeField] private TextMeshProUGUI[] _deceases;
    [SerializeField] private TextMeshProUGUI[] _symptomes;
    [SerializeField] private TextMeshProUGUI _page1;
    [SerializeField] private TextMeshProUGUI _page2;
    /// <summary>
    /// Whether the panel is currently open; only Affichaque flips it, keeping it in step with the
    /// panel and the button sprite.
    /// </summary>
    private bool _affichage = false;
    /// <summary>
    /// One-based index of the current spread, compared with _pageNumberMax to choose which arrows
    /// to show.
    /// </summary>
    private int _pageNumber = 1;
    private int _pageNumberMax;
    private int _nombreMaladie;
    /// <summary>
    /// Printed page numbers of the left and right pages; each turn moves both by two, so 1 and 2
    /// become 3 and 4.
    /// </summary>
    private int _nombrepage1 = 1;
    private int _nombrepage2 = 2;

    private void Awake()
    {
        _nombreMaladie = _patientManager.DeceaseAndCause.Length;
        // Symptom labels are filled by appending, so they must start empty before Start writes the
        // first spread.
        for (int idxSymptome = 0; idxSymptome < _symptomes.Length; idxSymptome++)
        {
            _symptomes[idxSymptome].text = string.Empty;
        }
    }
    private void Start()
    {
        _gameManager.Dictionnary += OnUpdate;
        _gameManager.Pause += IsPaused;

        //Prendre le nombres de maladies dans le patientManager et en faire des pages, il y a 4 maladies par page
        for (int i = 0; i < _deceases.Length && i < _patientManager.DeceaseAndCause.Length; i++)
        {
            // The first spread takes entries from index 0 and stops at whichever runs out first,
            // the label slots or the entries.
            _deceases[i].text = _patientManager.DeceaseAndCause[i]._deceases;
            for (int j = 0; j < _patientManager.DeceaseAndCause[i]._symptoms.Length; j++)
            {
                // Symptoms are joined with a newline after each one, including the last.
                _symptomes[i].text += _patientManager.DeceaseAndCause[i]._symptoms[j] + "\n";
            }
        }


        // Rounds up to whole pages of four: 10 diseases give a remainder of 2, so (10 - 2) / 4 + 1
        // = 3 pages; 8 diseases give exactly 2.
        int modPageNumberMax = _nombreMaladie % 4;
        if (modPageNumberMax == 0)
        {
            _pageNumberMax = _nombreMaladie / 4;
        }
        else
        {
            _pageNumberMax = ((_nombreMaladie - modPageNumberMax) / 4) + 1;
        }

    }

    /// <summary>
    /// While paused, OnUpdate is detached, so the P key and arrow updates stop until Pause(false)
    /// reattaches it.
    /// </summary>
    private void IsPaused(bool value)
    {
        if (!value)
        {
            _gameManager.Dictionnary += OnUpdate;
        }
        else
        {
            _gameManager.Dictionnary -= OnUpdate;
        }
    }




    private void OnUpdate()
    {

        if (Input.GetKeyDown(KeyCode.P))
        {
            Affichaque();
        }

        //Afficher ou masquer le bouton gauche et droit en fonction du numero de page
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


    /// <summary>
    /// Toggles the panel and swaps the button between the open-book and closed-book sprites.
    /// </summary>
    public void Affichaque()
    {
        if (_affichage == false)
        {
            _encyclopedieUI.SetActive(true);
            _affichage = true;
            _boutonEncyclo.sprite = _bookOpen;
        }
        else
        {
            _encyclopedieUI.SetActive(false);
            _affichage = false;
            _boutonEncyclo.sprite = _bookClose;
        }
    }

    public void TournerPageDroite()
    {
        _pageNumber += 1;
        _nombrepage1 += 2;
        _nombrepage2 += 2;
        //On efface les symptomes de la page 1 avant d'en ajouter pour la page 2
        for (int idxSymptome = 0; idxSymptome < _symptomes.Length; idxSymptome++)
        {
            _symptomes[idxSymptome].text = string.Empty;
            _deceases[idxSymptome].text = string.Empty;
        }

        // Entries for a spread start at 4 * (_pageNumber - 1): on spread 2, slot 0 shows entry 4
        // and slot 3 shows entry 7.
        for (int i = 0; i < _deceases.Length && i + (4 * (_pageNumber - 1)) < _patientManager.DeceaseAndCause.Length; i++)
        {
            _deceases[i].text = _patientManager.DeceaseAndCause[i + (4 * (_pageNumber - 1))]._deceases;
            for (int j = 0; j < _patientManager.DeceaseAndCause[i + (4 * (_pageNumber - 1))]._symptoms.Length; j++)
            {
                _symptomes[i].text += _patientManager.DeceaseAndCause[i + (4 * (_pageNumber - 1))]._symptoms[j] + "\n";
            }
        }
        _page1.text = _nombrepage1.ToString();
        _page2.text = _nombrepage2.ToString();

    }

    public void TournerPageGauche()
    {
        _pageNumber -= 1;
        _nombrepage1 -= 2;
        _nombrepage2 -= 2;
        //On efface les symptomes au cas où
        for (int idxSymptome = 0; idxSymptome < _symptomes.Length; idxSymptome++)
        {
            _symptomes[idxSymptome].text = string.Empty;
        }

        // Disease labels are overwritten for every slot, so only the appended symptom labels need
        // clearing beforehand.
        for (int i = 0; i < _deceases.Length; i++)
        {
            _deceases[i].text = _patientManager.DeceaseAndCause[i + (4 * (_pageNumber - 1))]._deceases;
            for (int j = 0; j < _patientManager.DeceaseAndCause[i + (4 * (_pageNumber - 1))]._symptoms.Length; j++)
            {
                _symptomes[i].text += _patientManager.DeceaseAndCause[i + (4 * (_pageNumber - 1))]._symptoms[j] + "\n";
            }
        }
        _page1.text = _nombrepage1.ToString();
        _page2.text = _nombrepage2.ToString();
    }

    /// <summary>
    /// Detaches both handlers so the GameManager does not call into this destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        _gameManager.Dictionnary -= OnUpdate;

        _gameManager.Pause -= IsPaused;
    }

}
