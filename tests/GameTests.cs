/*
 * Plays the Game scene through the same Host commands a player would type, then checks state
 * through the scene's components and the displayed texts. Lookups scan Engine.Objects for a
 * component type or an object name, and answer slots are read through their IAction components.
 * Host.Set is reused to force the score, its tuning values or the disease list before a scenario.
 * Everything printed is captured, so sounds, which only appear as printed lines, can be asserted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Chaque test charge la scène Game de l'hôte et la joue par ses commandes (wait, key, click)
public class GameTests
{
    /// <summary>
    /// Collects everything the engine prints, including the "son : …" lines checked for sounds.
    /// </summary>
    private readonly StringWriter _out = new StringWriter();

    /// <summary>
    /// xUnit creates a new instance for every test, so each test starts from a freshly loaded Game
    /// scene. isPlaying is set back to true because the quit tests turn it off.
    /// </summary>
    public GameTests()
    {
        Engine.Out = _out;
        Application.isPlaying = true;
        Host.RegisterScenes();
        SceneManager.LoadScene("Game");
    }

    private static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Execute(command);
        }
    }

    /// <summary>
    /// Returns the first component of type T in scene order; First throws if no object has one.
    /// </summary>
    private static T Find<T>() => Engine.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);
    private static GameObject Get(string name) => Engine.Objects.First(o => o.name == name);
    private static string Text(string name) => Get(name).GetComponent<TextMeshProUGUI>().text;
    /// <summary>
    /// The four slots in order, answer1 to answer4.
    /// </summary>
    private static IAction[] Answers => Enumerable.Range(1, 4).Select(i => Get("answer" + i).GetComponent<IAction>()).ToArray();
    /// <summary>
    /// Single throws unless exactly one slot is marked good, so every use also checks that rule.
    /// </summary>
    private static string Good => Answers.Single(a => a.IsGood).gameObject.name;
    private static string Wrong => Answers.First(a => !a.IsGood).gameObject.name;

    [Fact]
    public void Menu_NewGameLoadsGame_ExitQuits()
    {
        SceneManager.LoadScene("Menu");
        Do("click play");
        Assert.Equal("Game", Engine.LoadedScene);
        SceneManager.LoadScene("Menu");
        Do("click exit");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void Patient_ComesWithAnyDiseaseFromList_AndColour()
    {
        PatientsManager manager = Find<PatientsManager>();
        // A non-default colour shows that the patient was given one.
        Assert.NotEqual(default, manager.Patient.GetComponent<Renderer>().sharedMaterial.color);
        HashSet<int> seen = new HashSet<int>();
        // Draws 300 patients. With twelve diseases, missing one in 300 draws is vanishingly
        // unlikely, so every index is expected to appear.
        for (int i = 0; i < 300; i++)
        {
            // Matches by disease name; a name missing from the list gives -1, and the following
            // indexing would throw.
            int index = Array.FindIndex(manager.DeceaseAndCause, d => d._deceases == manager.Patient.Type);
            seen.Add(index);
            Assert.Equal(manager.DeceaseAndCause[index]._symptoms, manager.Patient.Symptoms);
            manager.InstantiatePatient(default, default);
        }
        Assert.Equal(manager.DeceaseAndCause.Length, seen.Count);
    }

    [Fact]
    public void Dialogue_ThreeLinesOfSymptoms_ThenBubbleHidesAndAnswersCome()
    {
        PatientController patient = Find<PatientsManager>().Patient;
        List<string> lines = new List<string>();
        // Steps 0.02 s at most 200 times (4 s) until answer1 appears, recording each distinct
        // non-empty dialogue text in order.
        for (int frame = 0; frame < 200 && !Get("answer1").activeSelf; frame++)
        {
            Do("wait 0.02");
            if (Text("dialogue") != string.Empty && !lines.Contains(Text("dialogue")))
            {
                lines.Add(Text("dialogue"));
            }
        }
        Assert.Equal(3, lines.Count);
        for (int i = 0; i < 3; i++)
        {
            // Each line must contain its symptom surrounded by spaces, in the same order as the
            // patient's symptoms.
            Assert.Contains(" " + patient.Symptoms[i] + " ", lines[i]);
        }
        Assert.False(Get("bulle").GetComponent<Image>().enabled);
        Assert.Equal(string.Empty, Text("dialogue"));
    }

    [Fact]
    public void Answers_FourShown_OneGoodNamingTheDisease()
    {
        // 3.1 s is enough for the three dialogue lines to pass and the answers to appear.
        Do("wait 3.1");
        Assert.All(Answers, a => Assert.True(a.gameObject.activeSelf));
        Assert.Contains(" " + Find<PatientsManager>().Patient.Type, Text(Good));

        // La bonne réponse peut tomber sur chaque bouton, et un seul bouton nomme la maladie
        HashSet<string> goodButtons = new HashSet<string>();
        // Over 1000 regenerations, each slot should hold the good answer at some point, and only
        // one text may name the disease each time.
        for (int i = 0; i < 1000; i++)
        {
            Find<AnswerGenerator>().GenerateAnswer();
            goodButtons.Add(Good);
            Assert.Single(Answers, a => Text(a.gameObject.name).Contains(" " + Find<PatientsManager>().Patient.Type));
        }
        Assert.Equal(4, goodButtons.Count);
    }

    [Fact]
    public void Diagnosis_GoodAddsShareOfTimeLeft_WrongTakes200_NeverBelowZero()
    {
        Score score = Find<Score>();
        TimerManager timer = Find<TimerManager>();
        PatientController patient = Find<PatientsManager>().Patient;
        Do("wait 3.1");
        // The expected gain is 200 times the whole percentage of patient time left, divided by
        // 100. For example, 17 of 20 s left gives 17 * 100 / 20 = 85, then 200 * 85 / 100 = 170.
        int expected = 200 * (timer.TimerSecRest * 100 / timer.TimeSecBase) / 100;
        // One extra frame after the click lets the new patient and the timer reset take effect.
        Do("click " + Good, "wait 0.02");
        Assert.Equal(expected, score.Scoring);
        Assert.Contains("son : bonne réponse", _out.ToString());
        Assert.NotSame(patient, Find<PatientsManager>().Patient);
        Assert.All(Answers, a => Assert.False(a.gameObject.activeSelf));
        Assert.Equal("00 : 20", Text("temps du patient"));

        // A score of 1000 minus 200 gives 800, and a score of 800 gives a 16 s patient timer.
        Host.Set(score, "_score", 1000);
        Do("wait 3.1");
        Do("click " + Wrong, "wait 0.02");
        Assert.Equal(800, score.Scoring);
        Assert.Contains("son : mauvaise réponse", _out.ToString());
        Assert.Equal("00 : 16", Text("temps du patient"));

        // 100 minus 200 is clamped to 0.
        Host.Set(score, "_score", 100);
        Do("wait 3.1");
        Do("click " + Wrong, "wait 0.02");
        Assert.Equal(0, score.Scoring);
    }

    [Fact]
    public void PatientTimer_CountsDown_AtZeroReplacesPatientAndCosts200()
    {
        Host.Set(Find<Score>(), "_score", 1000);
        PatientController patient = Find<PatientsManager>().Patient;
        Assert.Equal("00 : 20", Text("temps du patient"));
        Do("wait 1.1");
        Assert.Equal("00 : 19", Text("temps du patient"));
        // Running from 19 s past zero makes the timer expire, which costs 200 like a wrong answer.
        Do("wait 20");
        Assert.NotSame(patient, Find<PatientsManager>().Patient);
        Assert.All(Answers, a => Assert.False(a.gameObject.activeSelf));
        Assert.Equal(800, Find<Score>().Scoring);
        Assert.Equal("00 : 16", Text("temps du patient"));
    }

    /// <summary>
    /// A score of 1000 with a step of 200 gives 15 s. Any score at or above the cap gives 7 s,
    /// including 3000 against 2600 and 2000 against 1300.
    /// </summary>
    [Theory]
    [InlineData(1000, 200, 2600, "00 : 15")]
    [InlineData(2600, 200, 2600, "00 : 07")]
    [InlineData(3000, 200, 2600, "00 : 07")]
    [InlineData(2000, 100, 1300, "00 : 07")]
    public void PatientTime_FallsWithScore_To7Seconds(int score, int variation, int scoreMax, string shown)
    {
        Host.Set(Find<Score>(), "_score", score, "_scoreVariation", variation, "_scoreMaxVar", scoreMax);
        // ResetTimer updates the displayed time itself, so no frame is needed before the check.
        Find<TimerManager>().ResetTimer();
        Assert.Equal(shown, Text("temps du patient"));
    }

    [Fact]
    public void GameTimer_CountsDownInMinutesAndSeconds_ThenGameOverStopsPatientTimer()
    {
        Assert.Equal("02 : 00", Text("temps de jeu"));
        Do("wait 1.1");
        Assert.Equal("01 : 59", Text("temps de jeu"));
        // After about 116.1 s, fewer than 10 s remain; the next 10 s end the game.
        Do("wait 115");
        Assert.Matches("^00 : 0[0-9]$", Text("temps de jeu"));
        Assert.False(Get("fin de partie").activeSelf);
        Do("wait 10");
        Assert.True(Get("fin de partie").activeSelf);
        Assert.Equal("Score : " + Find<Score>().Scoring, Text("score final"));
        // Once the game is over, the patient timer text must stop changing.
        string patientTime = Text("temps du patient");
        Do("wait 2");
        Assert.Equal(patientTime, Text("temps du patient"));
    }

    [Fact]
    public void Encyclopedia_OpensWithButtonOrP_TurnsSpreadsWithArrowsAsPagesAllow()
    {
        // 10 maladies : la dernière double page n'en a que 2
        DeceaseAndCause[] diseases = Find<PatientsManager>().DeceaseAndCause.Take(10).ToArray();
        // With ten diseases, the double pages hold 0–3, 4–7 and 8–9.
        Host.Set(Find<PatientsManager>(), "_deceaseAndCause", diseases);
        Do("click book", "wait 0.02");
        Assert.True(Get("encyclopédie").activeSelf);
        Assert.Equal("livre ouvert", Get("book").GetComponent<Image>().sprite.name);
        Assert.Contains("son : page tournée", _out.ToString());
        // On the first double page only the right arrow is shown.
        Assert.Equal((false, true), (Get("left").activeSelf, Get("right").activeSelf));

        Do("click right", "wait 0.02");
        Assert.Equal(diseases[4]._deceases, Text("maladie 1"));
        // The symptoms are joined by line breaks and end with one more line break.
        Assert.Equal(string.Join("\n", diseases[7]._symptoms) + "\n", Text("symptômes 4"));
        Assert.Equal(("3", "4"), (Text("page gauche"), Text("page droite")));
        Assert.Equal((true, true), (Get("left").activeSelf, Get("right").activeSelf));

        Do("click right", "wait 0.02");
        Assert.Equal((true, false), (Get("left").activeSelf, Get("right").activeSelf));
        // Slots with no disease behind them are emptied.
        Assert.Equal((diseases[9]._deceases, string.Empty, string.Empty), (Text("maladie 2"), Text("maladie 3"), Text("symptômes 3")));
        // Turning back shows at once, without a frame.
        Do("click left");
        Assert.Equal(diseases[4]._deceases, Text("maladie 1"));
        Assert.Equal(("3", "4"), (Text("page gauche"), Text("page droite")));

        Do("key P");
        Assert.False(Get("encyclopédie").activeSelf);
        Assert.Equal("livre fermé", Get("book").GetComponent<Image>().sprite.name);
        Do("key P");
        Assert.True(Get("encyclopédie").activeSelf);
        // While paused, P does not close the encyclopedia.
        Do("key Escape", "key P");
        Assert.True(Get("encyclopédie").activeSelf);
    }

    [Fact]
    public void Pause_EscapeStopsUpdatesAndShowsPanel_EscapeOrResumeGoesOn()
    {
        Do("wait 0.5", "key Escape");
        Assert.True(Get("menu pause").activeSelf);
        Assert.False(Get("interface").activeSelf);
        string dialogue = Text("dialogue");
        Do("wait 2");
        // While paused, both timers and the dialogue stay frozen.
        Assert.Equal(("00 : 20", "02 : 00", dialogue), (Text("temps du patient"), Text("temps de jeu"), Text("dialogue")));
        // Escape toggles pause off again, and one second then runs down.
        Do("key Escape", "wait 1.1");
        Assert.False(Get("menu pause").activeSelf);
        Assert.Equal("00 : 19", Text("temps du patient"));
        // The resume button has the same effect as Escape.
        Do("key Escape", "click resume", "wait 1.1");
        Assert.Equal(("00 : 18", true), (Text("temps du patient"), Get("interface").activeSelf));
    }

    [Fact]
    public void PausePanel_RestartsGame_GoesBackToMenu_Quits()
    {
        GameManager gameManager = Find<GameManager>();
        Do("key Escape", "click restart");
        Assert.Equal("Game", Engine.LoadedScene);
        // Restarting rebuilds the scene, so a new GameManager instance exists.
        Assert.NotSame(gameManager, Find<GameManager>());
        Do("key Escape", "click menu");
        Assert.Equal("Menu", Engine.LoadedScene);
        // From the menu, back into a game and then out through the pause panel's quit button.
        Do("click play", "key Escape", "click quit");
        Assert.False(Application.isPlaying);
    }
}
