/*
 * Keeps the running score and shows it in a TextMeshPro label. Other code sets Victoire or
 * Defaite. When GameManager raises its Score event, OnUpdate either adds a reward scaled by the
 * time left on TimerManager or takes off a fixed penalty, then clears the flag and restarts that
 * timer. While the game is paused the handler is unsubscribed, so a flag that is set waits until
 * play resumes.
 */
using UnityEngine;
using TMPro;

public class Score : MonoBehaviour
{
    public bool Victoire { get { return _victoire; } set { this._victoire = value; } }
    public bool Defaite { get { return _defaite; } set { this._defaite = value; } }
    public int ScoreMax { get { return _scoreMaxVar; } }
    public int Var { get { return _scoreVariation; } }
    public int Scoring { get { return _score; } }

    [SerializeField] private GameManager _gameManager = null;
    [SerializeField] private int _score;
    [SerializeField] private int _scoreVariation;
    [SerializeField] private int _scoreMaxVar;
    [SerializeField] private TimerManager _timer;
    [SerializeField] private TextMeshProUGUI _textScore;
    private bool _victoire = false;
    private bool _defaite = false;

    private void Start()
    {
        _gameManager.Score += OnUpdate;
        _gameManager.Pause += IsPaused;

        //Remet le text à 0
        _textScore.text = "Score : " + _score.ToString();
    }

    //Gére la pause
    private void IsPaused(bool value)
    {
        if (value)
        {
            _gameManager.Score -= OnUpdate;
        }
        else
        {
            _gameManager.Score += OnUpdate;
        }
    }

    private void OnUpdate()
    {
        //Donne le score si la réponse est bonne
        if (_victoire)
        {
            // The reward is the variation scaled by the whole percentage of question time left,
            // using integer division: for a variation of 100, 90 seconds left out of 120 gives
            // 9000 / 120 = 75 percent, and 100 * 75 / 100 adds 75.
            _score += _scoreVariation * ((_timer.TimerMinRest * 60 + _timer.TimerSecRest) * 100 / _timer.TimeSecBase) / 100;
            _textScore.text = "Score : " + _score.ToString();
            _timer.ResetTimer();
            _victoire = false;
        }

        //Enléve le score si la réponse est mauvaise
        if (_defaite)
        {
            //S'assure de pas avoir un score négatif
            if((_score - _scoreVariation) > 0)
            {
                _score -= _scoreVariation;
                _textScore.text = "Score : " + _score.ToString();
                _timer.ResetTimer();
                _defaite = false;
            }
            else
            {
                // When the penalty would bring the score to zero or below, the score becomes 0
                // instead: a score of 30 with a variation of 50 ends at 0, not -20.
                _score -= _score;
                _textScore.text = "Score : " + _score.ToString();
                _timer.ResetTimer();
                _defaite = false;
            }
        }
    }

    private void OnDestroy()
    {
        _gameManager.Score -= OnUpdate;
        _gameManager.Pause -= IsPaused; 
    }
}
