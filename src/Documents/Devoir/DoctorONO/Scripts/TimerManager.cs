/*
 * Counts down the time allowed to diagnose the current patient and shows it as zero-padded "MM :
 * SS". The allowance shrinks as the score rises, and ResetTimer recomputes it and splits it into
 * minutes and seconds. OnUpdate is driven by GameManager's Timer event and detached while paused.
 * It ticks one second each time _timer runs out. At 00 : 00 it replaces the patient at _spawnPos,
 * hides the answer buttons, restarts the countdown and records a defeat on Score.
 */
using UnityEngine;
using TMPro;

public class TimerManager : MonoBehaviour
{
    public int TimeSecBase { get { return _timerSecBase; } }
    public int TimerMinRest { get { return _timerMinRest; } }
    public int TimerSecRest { get { return _timerSecRest; } }

    [SerializeField] private IAction _button = null;
    [SerializeField] private GameManager _gameManager = null;
    [SerializeField] private PatientsManager _patientManager = null;
    [SerializeField] private Transform _spawnPos = null;
    [SerializeField] private int _timerSecBase = 0;
    [SerializeField] private TextMeshProUGUI _timerText = null;
    [SerializeField] private Score _score = null;
    [SerializeField] private int _timerMinRest = 0;
    [SerializeField] private int _timerSecRest = 0;
    /// <summary>
    /// Fraction of the current second still to run; it is refilled to exactly 1 on each tick, so
    /// any overshoot from the frame is dropped.
    /// </summary>
    [SerializeField] private float _timer = 1f;
    /// <summary>
    /// Allowance in seconds at a score of zero; _timerMin is the fixed allowance once the score
    /// reaches ScoreMax.
    /// </summary>
    [SerializeField] private int _timerMax = 20;
    [SerializeField] private int _timerMin = 7;

    private void Start()
    {
        _gameManager.Timer += OnUpdate;
        _gameManager.Pause += IsPaused;

        //Fixe le temps possible en fonction du score
        if (_score.Scoring < _score.ScoreMax)
        {
            _timerSecBase = _timerMax - (_score.Scoring / _score.Var);
        }
        else
        {
            _timerSecBase = _timerMin;
        }
        ResetTimer();
    }

    //Gére la pause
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
    
    public void OnUpdate()
    {
        //Démarre la minuterie
        if(_timerSecRest > 0 || _timerMinRest > 0)
        {
            // The countdown continues while either part is above zero; when both are zero, control
            // falls to the timeout branch.
            _timer -= Time.deltaTime;
            if (_timerSecRest > 0 && _timer <= 0f)
            {
                _timerSecRest--;

                //Affiche et met toujours 2 chiffres dans le timer
                if (_timerMinRest < 10 && _timerSecRest >= 10)
                {
                    _timerText.text = "0" + _timerMinRest.ToString() + " : " + _timerSecRest.ToString();
                }
                else if (_timerMinRest >= 10 && _timerSecRest < 10)
                {
                    _timerText.text = _timerMinRest.ToString() + " : 0" + _timerSecRest.ToString();
                }
                else if (_timerMinRest < 10 && _timerSecRest < 10)
                {
                    _timerText.text = "0" + _timerMinRest.ToString() + " : 0" + _timerSecRest.ToString();
                }
                else
                {
                    _timerText.text = _timerMinRest.ToString() + " : " + _timerSecRest.ToString();
                }

                _timer = 1f;
            }
            else if (_timer <= 0f)
            {
                // Borrows a minute: when seconds reach zero with minutes left, 01 : 00 becomes 00
                // : 59 on the next tick.
                _timerMinRest--;
                _timerSecRest = 59;

                //Affiche et met toujours 2 chiffres dans le timer
                if (_timerMinRest < 10 && _timerSecRest >= 10)
                {
                    _timerText.text = "0" + _timerMinRest.ToString() + " : " + _timerSecRest.ToString();
                }
                else if(_timerMinRest >= 10 && _timerSecRest < 10)
                {
                    _timerText.text = _timerMinRest.ToString() + " : 0" + _timerSecRest.ToString();
                }
                else if(_timerMinRest < 10 && _timerSecRest < 10)
                {
                    _timerText.text = "0" + _timerMinRest.ToString() + " : 0" + _timerSecRest.ToString();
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
            //Despawn le patient et fait despawn un nouvew patient
            Destroy(_patientManager.Patient.gameObject);
            _patientManager.InstantiatePatient(_spawnPos.position, _spawnPos.rotation);

            //Remet à 0 le texte et enlève le boutton
            for (int i = 0; i < _button.AnswerGenerator.AnswerButton.Length; i++)
            {
                // Only the buttons are hidden here; their texts keep their last content until the
                // next GenerateAnswer clears them.
                _button.AnswerGenerator.AnswerButton[i].gameObject.SetActive(false);
            }

            //Remet le timer à 0
            ResetTimer();
            _score.Defaite = true;
        }
    }

    public void ResetTimer()
    {
        //Fixe le temps possible en fonction du score
        if (_score.Scoring < _score.ScoreMax)
        {
            // Integer division steps the allowance down one second for each Var points: with
            // _timerMax 20, Var 10 and a score of 35, the allowance is 20 - 3 = 17 seconds. Once
            // Scoring reaches ScoreMax, the allowance is _timerMin.
            _timerSecBase = _timerMax - (_score.Scoring / _score.Var);
        }
        else
        {
            _timerSecBase = _timerMin;
        }

        // Splits the allowance into minutes and seconds: 75 gives 75 % 60 = 15 seconds and (75 -
        // 15) / 60 = 1 minute, shown as "01 : 15".
        _timerSecRest = _timerSecBase % 60;
        _timerMinRest = (_timerSecBase - _timerSecRest) / 60;

        //Affiche et met toujours 2 chiffres dans le timer
        if (_timerMinRest < 10 && _timerSecRest >= 10)
        {
            _timerText.text = "0" + _timerMinRest.ToString() + " : " + _timerSecRest.ToString();
        }
        else if (_timerMinRest >= 10 && _timerSecRest < 10)
        {
            _timerText.text = _timerMinRest.ToString() + " : 0" + _timerSecRest.ToString();
        }
        else if (_timerMinRest < 10 && _timerSecRest < 10)
        {
            _timerText.text = "0" + _timerMinRest.ToString() + " : 0" + _timerSecRest.ToString();
        }
        else
        {
            _timerText.text = _timerMinRest.ToString() + " : " + _timerSecRest.ToString();
        }
    }

    private void OnDestroy()
    {
        _gameManager.Timer -= OnUpdate;
        _gameManager.Pause -= IsPaused;
    }
}
