/*
 * Counts down the whole game's time, shows it as two-digit minutes and seconds, and ends the game
 * at zero. ResetTimer splits the configured number of seconds into minutes and seconds. OnUpdate
 * then runs each time GameManager raises its Timer event and takes off one second after every full
 * second of frame time. At zero it shows the game-over object with the final score from Score and
 * detaches both its own handler and TimerManager's, which stops both countdowns. Pausing
 * unsubscribes OnUpdate so the countdown freezes.
 */
using UnityEngine;
using TMPro;

public class TimerEnd : MonoBehaviour
{
    [SerializeField] private GameManager _gameManager = null;
    [SerializeField] private TimerManager _timerManager = null;
    [SerializeField] private int _timerEndSecBase = 0;
    [SerializeField] private TextMeshProUGUI _timerEndText = null;
    [SerializeField] private TextMeshProUGUI _timerEndScoreText = null;
    [SerializeField] private GameObject _gameOver = null;
    [SerializeField] private Score _score = null;
    private int _timerEndMinRest = 0;
    private int _timerEndSecRest = 0;
    /// <summary>
    /// Seconds of frame time left before the next tick; it counts down from 1 and is refilled after
    /// each tick.
    /// </summary>
    private float _timerEnd = 1f;

    private void Start()
    {
        _gameManager.Pause += IsPaused;
        _gameManager.Timer += OnUpdate;
        // Sets the displayed time at startup; a base of 0 seconds makes the first OnUpdate end the
        // game at once.
        ResetTimer();
        _gameOver.SetActive(false);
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

    //Initier à chaque frame
    private void OnUpdate()
    {
        //Démare le timer
        if (_timerEndSecRest > 0 || _timerEndMinRest > 0)
        {
            _timerEnd -= Time.deltaTime;
            // A tick with seconds remaining removes one second; a tick at 0 seconds falls to the
            // next branch and borrows a minute.
            if (_timerEndSecRest > 0 && _timerEnd <= 0f)
            {
                _timerEndSecRest--;
                //Affiche et met toujours 2 chiffres dans le timer
                if (_timerEndMinRest < 10 && _timerEndSecRest >= 10)
                {
                    _timerEndText.text = "0" + _timerEndMinRest.ToString() + " : " + _timerEndSecRest.ToString();
                }
                else if (_timerEndMinRest >= 10 && _timerEndSecRest < 10)
                {
                    _timerEndText.text = _timerEndMinRest.ToString() + " : 0" + _timerEndSecRest.ToString();
                }
                else if (_timerEndMinRest < 10 && _timerEndSecRest < 10)
                {
                    _timerEndText.text = "0" + _timerEndMinRest.ToString() + " : 0" + _timerEndSecRest.ToString();
                }
                else
                {
                    _timerEndText.text = _timerEndMinRest.ToString() + " : " + _timerEndSecRest.ToString();
                }

                _timerEnd = 1f;
            }
            else if (_timerEnd <= 0f)
            {
                // Borrowing a minute turns 02 : 00 into 01 : 59.
                _timerEndMinRest--;
                _timerEndSecRest = 59;

                //Affiche et met toujours 2 chiffres dans le timer
                if (_timerEndMinRest < 10 && _timerEndSecRest >= 10)
                {
                    _timerEndText.text = "0" + _timerEndMinRest.ToString() + " : " + _timerEndSecRest.ToString();
                }
                else if (_timerEndMinRest >= 10 && _timerEndSecRest < 10)
                {
                    _timerEndText.text = _timerEndMinRest.ToString() + " : 0" + _timerEndSecRest.ToString();
                }
                else if (_timerEndMinRest < 10 && _timerEndSecRest < 10)
                {
                    _timerEndText.text = "0" + _timerEndMinRest.ToString() + " : 0" + _timerEndSecRest.ToString();
                }
                else
                {
                    _timerEndText.text = _timerEndMinRest.ToString() + " : " + _timerEndSecRest.ToString();
                }

                _timerEnd = 1f;
            }
        }
        else
        {
            _gameOver.SetActive(true);
            _timerEndScoreText.text = "Score : " + _score.Scoring.ToString();
            // Removing TimerManager.OnUpdate as well stops TimerManager's countdown once the game
            // is over.
            _gameManager.Timer -= _timerManager.OnUpdate;
            _gameManager.Timer -= OnUpdate;
        }
    }

    public void ResetTimer()
    {
        // The base splits into seconds and whole minutes: 125 gives 5 seconds and (125 - 5) / 60 =
        // 2 minutes, shown as 02 : 05.
        _timerEndSecRest = _timerEndSecBase % 60;
        _timerEndMinRest = (_timerEndSecBase - _timerEndSecRest) / 60;

        //Affiche et met toujours 2 chiffres dans le timer
        if (_timerEndMinRest < 10 && _timerEndSecRest >= 10)
        {
            _timerEndText.text = "0" + _timerEndMinRest.ToString() + " : " + _timerEndSecRest.ToString();
        }
        else if (_timerEndMinRest >= 10 && _timerEndSecRest < 10)
        {
            _timerEndText.text = _timerEndMinRest.ToString() + " : 0" + _timerEndSecRest.ToString();
        }
        else if (_timerEndMinRest < 10 && _timerEndSecRest < 10)
        {
            _timerEndText.text = "0" + _timerEndMinRest.ToString() + " : 0" + _timerEndSecRest.ToString();
        }
        else
        {
            _timerEndText.text = _timerEndMinRest.ToString() + " : " + _timerEndSecRest.ToString();
        }
    }

    private void OnDestroy()
    {
        _gameManager.Pause -= IsPaused;
        // Paired with Start's subscriptions so GameManager no longer calls into this component
        // after it is destroyed.
        _gameManager.Timer -= OnUpdate;
    }
}
