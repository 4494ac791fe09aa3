/*
 * Runs a countdown for the current patient, shown as "MM : SS". Its length shrinks as the Score
 * rises: the base is _timerMax minus Scoring / Var, falling to _timerMin once Scoring reaches
 * ScoreMax. OnUpdate is hooked to the GameManager's Timer event and detached while Pause reports
 * true. It builds up elapsed frame time and steps the display down one second at a time. When both
 * minutes and seconds reach zero, it replaces the patient at the spawn point, restarts the
 * countdown and sets the score's Defaite flag.
 */
using TMPro;
using UnityEngine;

public class Timer : MonoBehaviour
{
    [SerializeField] private GameManager _gameManager;
    [SerializeField] private PatientsManager _patientManager;
    [SerializeField] private Transform _spawnPos;
    /// <summary>
    /// Starting length in seconds; Start and ResetTimer recompute it, so the Inspector value does
    /// not survive.
    /// </summary>
    [SerializeField] private int _timerSecBase;
    [SerializeField] private TextMeshProUGUI _timerText;
    [SerializeField] private Score _score;
    /// <summary>
    /// Counts down the rest of the current second; each displayed tick sets it back to 1.
    /// </summary>
    [SerializeField] private float _timer = 1f; //en s
    [SerializeField] private int _timerMax = 20;
    [SerializeField] private int _timerMin = 7;
    [SerializeField] private int _timerMinRest;
    [SerializeField] private int _timerSecRest;

    public int TimeSecBase => _timerSecBase;
    public int TimerMinRest => _timerMinRest;
    public int TimerSecRest => _timerSecRest;

    // Start is called before the first frame update
    void Start()
    {
        _gameManager.Timer += OnUpdate;

        _gameManager.Pause += IsPaused;

        if (_score.Scoring < _score.ScoreMax)
        {
            // Integer division: with _timerMax 20, Scoring 30 and Var 10, the base is 20 - 3 = 17
            // seconds.
            _timerSecBase = _timerMax - _score.Scoring / _score.Var;
        }

        else
        {
            _timerSecBase = _timerMin;
        }

        ResetTimer();
    }

    private void IsPaused(bool value)
    {
        if (value)
        {
            _gameManager.Timer -= OnUpdate;

        }
        else
        {
            _gameManager.Timer += OnUpdate;
        }
    }

    void OnUpdate()
    {
        // Counts down while any time remains; otherwise the timeout branch below runs.
        if (_timerSecRest > 0 || _timerMinRest > 0)
        {
            _timer -= Time.deltaTime;
            if (_timerSecRest > 0 && _timer <= 0)
            {
                _timerSecRest -= 1;
                // Adds a leading zero to any part below 10, so 5 minutes 7 seconds reads "05 :
                // 07".
                if (_timerMinRest < 10 && _timerSecRest >= 10)
                {
                    _timerText.text = "0" + _timerMinRest.ToString() + " : " + _timerSecRest.ToString();
                }
                else if (_timerMinRest >= 10 && _timerSecRest < 10)
                {
                    _timerText.text = _timerMinRest.ToString() + " : " + "0" + _timerSecRest.ToString();
                }
                else if (_timerMinRest < 10 && _timerSecRest < 10)
                {
                    _timerText.text = "0" + (_timerMinRest).ToString() + " : " + "0" + _timerSecRest.ToString();
                }
                else
                {
                    _timerText.text = _timerMinRest.ToString() + " : " + _timerSecRest.ToString();
                }

                _timer = 1f;
            }
            else if (_timer <= 0)
            {
                _timerMinRest -= 1;
                _timerSecRest = 59;
                
                if (_timerMinRest < 10 && _timerSecRest >= 10)
                {
                    _timerText.text = "0" + _timerMinRest.ToString() + " : " + _timerSecRest.ToString();
                }
                else if (_timerMinRest >= 10 && _timerSecRest < 10)
                {
                    _timerText.text = _timerMinRest.ToString() + " : " + "0" + _timerSecRest.ToString();
                }
                else if (_timerMinRest < 10 && _timerSecRest < 10)
                {
                    _timerText.text = "0" + (_timerMinRest).ToString() + " : " + "0" + _timerSecRest.ToString();
                }
                else
                {
                    _timerText.text = _timerMinRest.ToString() + " : " + _timerSecRest.ToString();
                }

                _timer = 1f;
            }
        }
        else
        {
            // On timeout the current patient object is destroyed and a new one is spawned at
            // _spawnPos before the countdown restarts and a loss is recorded.
            Destroy(_patientManager.Patient.gameObject);
            _patientManager.InstantiatePatient(_spawnPos.position, _spawnPos.rotation);
            ResetTimer();
            _score.Defaite = true;
        }


    }

    public void ResetTimer()
    {
        if (_score.Scoring < _score.ScoreMax)
        {
            _timerSecBase = _timerMax - _score.Scoring / _score.Var;
        }
        else
        {
            _timerSecBase = _timerMin;
        }
        // Splits the base into minutes and seconds: 75 gives 15 seconds and (75 - 15) / 60 = 1
        // minute, shown as "01 : 15".
        _timerSecRest = _timerSecBase % 60;
        _timerMinRest = (_timerSecBase - _timerSecRest) / 60;

        if (_timerMinRest < 10 && _timerSecRest >= 10)
        {
            _timerText.text = "0" + _timerMinRest.ToString() + " : " + _timerSecRest.ToString();
        }
        else if (_timerMinRest >= 10 && _timerSecRest < 10)
        {
            _timerText.text = _timerMinRest.ToString() + " : " + "0" + _timerSecRest.ToString();
        }
        else if (_timerMinRest < 10 && _timerSecRest < 10)
        {
            _timerText.text = "0" + (_timerMinRest).ToString() + " : " + "0" + _timerSecRest.ToString();
        }
        else
        {
            _timerText.text = _timerMinRest.ToString() + " : " + _timerSecRest.ToString();
        }
    }

    private void OnDestroy()
    {
        // Detaches both handlers so the GameManager stops calling this destroyed component.
        _gameManager.Timer -= OnUpdate;

        _gameManager.Pause -= IsPaused;

    }

}
