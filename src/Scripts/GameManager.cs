/*
 * Drives the game loop from one Update: Escape toggles pause, then six parameterless events fire
 * every frame in a fixed order: patient, dialogs, answer, dictionary, timer, score. These six
 * events fire whatever the value of IsPause. Pause changes reach listeners only through the Pause
 * event, which the IsPause setter raises. Every add accessor removes the handler before adding it,
 * so subscribing the same delegate twice leaves one subscription.
 */
using System;
using UnityEngine;

/*
Gère tout les evenements dans le jeu (Event)
 */
public class GameManager : MonoBehaviour
{
    private bool _isPause = false;
    public bool IsPause
    {
        get => _isPause;

        // The Pause event is raised on every set, even when the value does not change. At least
        // one handler must be subscribed before IsPause is set, because _pause is called without a
        // null check.
        set
        {
            _isPause = value;
            _pause(_isPause);
        }
    }

    #region [Actions]

    #region[System.Action]
    private event Action _dialsUpdate = null;
    public event Action DialsUpdate
    {
        add
        {
            // Removing first makes subscription idempotent: if a handler is added twice, it still
            // runs only once per frame.
            _dialsUpdate -= value;
            _dialsUpdate += value;
        }
        remove
        {
            _dialsUpdate -= value;
        }
    }

    private event Action _answerUpdate = null;
    public event Action AnswerUpdate
    {
        add
        {
            _answerUpdate -= value;
            _answerUpdate += value;
        }
        remove
        {
            _answerUpdate -= value;
        }
    }

    private event Action _dictionnary = null;
    public event Action Dictionnary
    {
        add
        {
            _dictionnary -= value;
            _dictionnary += value;
        }
        remove
        {
            _dictionnary -= value;
        }
    }

    private event Action _timer = null;
    public event Action Timer
    {
        add
        {
            _timer -= value;
            _timer += value;
        }
        remove
        {
            _timer -= value;
        }
    }

    private event Action _patientUpdate = null;
    public event Action PatientUpdate
    {
        add
        {
            _patientUpdate -= value;
            _patientUpdate += value;
        }
        remove
        {
            _patientUpdate -= value;
        }
    }

    private event Action _score = null;
    public event Action Score
    {
        add
        {
            _score -= value;
            _score += value;
        }
        remove
        {
            _score -= value;
        }
    }
    #endregion

    #region[System.Action<bool>]
    private event Action<bool> _pause = null;
    public event Action<bool> Pause
    {
        add
        {
            _pause -= value;
            _pause += value;
        }
        remove
        {
            _pause -= value;
        }
    }
    #endregion

    #endregion

    private void Update()
    {
        // Flipping IsPause raises Pause through the setter before this frame's other events run.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            IsPause = !IsPause;
        }

        // A null event means no subscribers, so invoking it is skipped.
        if (_patientUpdate != null)
        {
            _patientUpdate();
        }

        if (_dialsUpdate != null)
        {
            _dialsUpdate();
        }

        if (_answerUpdate != null)
        {
            _answerUpdate();
        }

        if (_dictionnary != null)
        {
            _dictionnary();
        }

        if (_timer != null)
        {
            _timer();
        }

        if (_score != null)
        {
            _score();
        }
    }
}
