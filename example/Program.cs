// Hôte : la part de Unity pour DoctorONO. Construit les scènes Menu et Game en code (les champs
// [SerializeField] remplis comme l'inspecteur), fait tourner les images et lit les commandes du
// joueur sur l'entrée standard : wait SECONDES, key TOUCHE, click BOUTON.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Host keeps two pieces of shared state between commands: the buttons the player can click by
/// name, which each scene builder clears and refills, and the last screen snapshot, which Show
/// compares against and then replaces.
/// </summary>
public static class Host
{
    // Boutons cliquables de la scène chargée : nom -> (objet, action du bouton)
    private static readonly Dictionary<string, (GameObject button, Action press)> _buttons = new Dictionary<string, (GameObject, Action)>();
    // Ce qui est à l'écran : (objet, libellé) -> valeur
    private static Dictionary<(UnityEngine.Object, string), string> _screen = new Dictionary<(UnityEngine.Object, string), string>();

    /// <summary>
    /// Registration comes first so that "Menu" and "Game" are already bound to their builders when
    /// LoadScene is called. The first Show prints only the non-empty texts, images and colours,
    /// because _screen starts empty. The loop ends at end of input or as soon as
    /// Application.isPlaying turns false, for instance after a Quit button.
    /// </summary>
    public static void Main()
    {
        RegisterScenes();
        SceneManager.LoadScene("Menu");
        Show();
        string line;
        while (Application.isPlaying && (line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    public static void RegisterScenes()
    {
        Engine.Register("Menu", BuildMenu);
        Engine.Register("Game", BuildGame);
    }

    /// <summary>
    /// Runs one command line; every path that changes the scene ends with Show, so only differences
    /// get printed.
    /// </summary>
    public static void Execute(string line)
    {
        // Empty entries are dropped, so repeated spaces are harmless and a blank line yields zero
        // words and does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The invariant culture makes "0.5" parse the same on every machine; a comma decimal such
        // as "0,5" falls through to the unknown-command branch.
        if (words.Length == 2 && words[0] == "wait" && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
        {
            // The frame count is seconds / deltaTime rounded, e.g. "wait 0.5" with a 0.02 s frame
            // gives 25 frames. isPlaying is checked on every frame, so quitting stops a long wait
            // early.
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && Application.isPlaying; i++)
            {
                Engine.Frame();
                Show();
            }
        }
        else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out KeyCode key))
        {
            // The press is followed by exactly one frame, then the display.
            Engine.Press(key);
            Engine.Frame();
            Show();
        }
        else if (words.Length == 2 && words[0] == "click")
        {
            // activeInHierarchy rather than activeSelf, so a button under a hidden parent cannot
            // be clicked, e.g. "resume" while "menu pause" is inactive.
            if (_buttons.TryGetValue(words[1], out var button) && button.button.activeInHierarchy)
            {
                // The action runs immediately without advancing a frame; callers that need the
                // frame's effects send a wait afterwards.
                button.press();
                Show();
            }
            else
            {
                Engine.Print(words[1] + " : aucun bouton affiché de ce nom");
            }
        }
        else if (words.Length > 0)
        {
            Engine.Print("commande inconnue : " + line);
        }
    }

    // Écrit ce qui a changé à l'écran depuis la dernière fois
    private static void Show()
    {
        // Builds a fresh snapshot keyed by (object, label), so two objects that share a name stay
        // separate entries.
        Dictionary<(UnityEngine.Object, string), string> screen = new Dictionary<(UnityEngine.Object, string), string>();
        foreach (GameObject gameObject in Engine.Objects)
        {
            // activeSelf, not activeInHierarchy, so a child keeps reading "affiché" while its
            // parent is hidden.
            screen[(gameObject, gameObject.name)] = gameObject.activeSelf ? "affiché" : "caché";
            foreach (Component component in gameObject.components)
            {
                if (component is TextMeshProUGUI text)
                {
                    // Trimmed and with line breaks turned into " / ", so a multi-line text such as
                    // a symptom list prints on one output line.
                    screen[(text, gameObject.name)] = "« " + text.text.Trim().Replace("\n", " / ") + " »";
                }
                else if (component is Image image)
                {
                    // With no sprite, the null-conditional leaves only "affichée, " or "cachée, ".
                    screen[(image, gameObject.name + " (image)")] = (image.enabled ? "affichée, " : "cachée, ") + image.sprite?.name;
                }
                else if (component is Renderer renderer)
                {
                    // Printed through Color.ToString, as RGBA with three decimals per channel.
                    screen[(renderer, gameObject.name + " (couleur)")] = renderer.sharedMaterial.color.ToString();
                }
            }
        }
        foreach (var (key, value) in screen)
        {
            // A known key is printed only when its value changed. A new key is printed only if it
            // is a component with non-empty text, because an empty text gives "«  »". For example,
            // an empty "dialogue" stays silent after the scene loads until it receives a line, and
            // new objects never announce their visibility.
            if (_screen.TryGetValue(key, out string old) ? old != value : key.Item1 is Component && value != "«  »")
            {
                Engine.Print(key.Item2 + " : " + value);
            }
        }
        // The whole snapshot is replaced, so entries for objects that are gone simply disappear
        // without any output.
        _screen = screen;
    }

    // Remplit les champs [SerializeField] comme l'inspecteur de Unity : nom, valeur, nom, valeur…
    public static void Set(object target, params object[] fields)
    {
        // Arguments come in name/value pairs: even indices are field names and the following
        // element is the value.
        for (int i = 0; i < fields.Length; i += 2)
        {
            // The lookup runs on the runtime type, so a private field has to be declared on that
            // type itself; an unknown name makes GetField return null, and SetValue then throws.
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, fields[i + 1]);
        }
    }

    /// <summary>
    /// A null parent makes a root object; the active flag is applied after parenting.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent?.transform;
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// Creates a new object that carries a single text component, empty unless text is given.
    /// </summary>
    private static TextMeshProUGUI Text(string name, GameObject parent, string text = "")
    {
        TextMeshProUGUI component = Make(name, parent).AddComponent<TextMeshProUGUI>();
        component.text = text;
        return component;
    }

    /// <summary>
    /// Registering a name a second time replaces the earlier entry.
    /// </summary>
    private static void Button(string name, GameObject parent, string text, Action press)
    {
        _buttons[name] = (Text(name, parent, text).gameObject, press);
    }

    /// <summary>
    /// Clearing first means buttons from the previous scene can no longer be clicked.
    /// </summary>
    private static void BuildMenu()
    {
        _buttons.Clear();
        UIMenu menu = Make("menu").AddComponent<UIMenu>();
        Button("play", menu.gameObject, "Nouvelle partie", () => menu.NewGameBtn("Game"));
        Button("exit", menu.gameObject, "Quitter", menu.ExitGamebtn);
    }

    /// <summary>
    /// Most components share the "jeu" object. The spawner gets its own object, whose transform is
    /// handed out as the spawn position.
    /// </summary>
    private static void BuildGame()
    {
        _buttons.Clear();
        GameObject scripts = Make("jeu");
        GameManager gameManager = scripts.AddComponent<GameManager>();
        PatientsManager patientsManager = scripts.AddComponent<PatientsManager>();
        DialsManager dialsManager = scripts.AddComponent<DialsManager>();
        PatientSpawner spawner = Make("arrivée des patients").AddComponent<PatientSpawner>();
        DialsGenerator dialsGenerator = scripts.AddComponent<DialsGenerator>();
        AnswerGenerator answerGenerator = scripts.AddComponent<AnswerGenerator>();
        Score score = scripts.AddComponent<Score>();
        TimerManager timerManager = scripts.AddComponent<TimerManager>();
        TimerEnd timerEnd = scripts.AddComponent<TimerEnd>();
        EncyclopedieManager encyclopedie = scripts.AddComponent<EncyclopedieManager>();
        UIController uiController = scripts.AddComponent<UIController>();
        AudioSource audioSource = scripts.AddComponent<AudioSource>();

        // Interface : jeu, encyclopédie, pause (avec comment jouer), fin de partie
        GameObject gameUI = Make("interface");
        // These panels start inactive. The pause menu and game-over screen are roots rather than
        // children of "interface", so hiding the game interface leaves them visible.
        GameObject book = Make("encyclopédie", gameUI, false);
        GameObject pauseUI = Make("menu pause", null, false);
        GameObject pausePanel = Make("pause", pauseUI);
        GameObject howToPlay = Make("comment jouer", pauseUI, false);
        GameObject gameOver = Make("fin de partie", null, false);

        // Deux patients modèles (prefabs), hors de la scène
        PatientController[] patients = new PatientController[2];
        string[] patientNames = { "patient", "patiente" };
        // Builds two patient templates, each with a renderer whose colour Show reports.
        for (int i = 0; i < patients.Length; i++)
        {
            GameObject prefab = Make(patientNames[i]);
            // Taken out of Engine.Objects, so neither Show nor the tests' lookups ever see the
            // templates.
            Engine.Objects.Remove(prefab);
            Renderer renderer = prefab.AddComponent<Renderer>();
            // A separate Material per template, so their colours are independent.
            renderer.sharedMaterial = new Material();
            patients[i] = prefab.AddComponent<PatientController>();
            Set(patients[i], "_mat", renderer);
        }

        // Diseases builds a new array on every read, so each scene build gets its own list.
        Set(patientsManager, "_patients", patients, "_deceaseAndCause", Diseases, "_timerManager", timerManager, "_gameManager", gameManager);
        Set(dialsManager,
            "_patientDialStartText", new[] { "Docteur, j'ai", "Bonjour docteur, j'ai", "Depuis ce matin, j'ai" },
            "_patientDialEndText", new[] { "depuis hier.", "et ça ne passe pas.", "c'est terrible !" },
            "_playerDialStartText", new[] { "Vous avez", "Je pense que c'est", "À mon avis, vous avez" },
            "_playerDialEndText", new[] { ".", " !", ", sans aucun doute." });
        Set(spawner, "_patientsManager", patientsManager);

        Image bubble = Make("bulle", gameUI).AddComponent<Image>();
        // The dialogue text is a child of the bubble image, so hiding the bubble object also hides
        // the text.
        Set(dialsGenerator, "_dialsManager", dialsManager, "_patientManager", patientsManager, "_answerGenerator", answerGenerator,
            "_gameManager", gameManager, "_text", Text("dialogue", bubble.gameObject), "_image", bubble);

        AudioClip goodAnswer = new AudioClip { name = "bonne réponse" };
        AudioClip badAnswer = new AudioClip { name = "mauvaise réponse" };
        TextMeshProUGUI[] answersText = new TextMeshProUGUI[4];
        Button[] answersButton = new Button[4];
        // Four answer slots. Each text object also carries a Button and an IAction, and is
        // clickable as "answer1" to "answer4", invoking ButtonPress.
        for (int i = 0; i < 4; i++)
        {
            answersText[i] = Text("answer" + (i + 1), gameUI);
            answersButton[i] = answersText[i].gameObject.AddComponent<Button>();
            IAction action = answersText[i].gameObject.AddComponent<IAction>();
            Set(action, "_score", score, "_answerGenerator", answerGenerator, "_patientManager", patientsManager, "_spawnPos", spawner.transform,
                "_audioSource", audioSource, "_goodAnswer", goodAnswer, "_badAnswer", badAnswer);
            // Registered directly under the object's name because the text object already exists,
            // so the Button helper would create a duplicate.
            _buttons[answersText[i].gameObject.name] = (answersText[i].gameObject, action.ButtonPress);
        }
        Set(answerGenerator, "_answersText", answersText, "_answersButton", answersButton, "_dialsGenerator", dialsGenerator,
            "_dialsManager", dialsManager, "_gameManager", gameManager, "_patientsManager", patientsManager);

        // 200 and 2600 are the score step and cap used for the patient timer. The tests show that
        // a score of 1000 gives 15 s and that anything at or above 2600 gives 7 s.
        Set(score, "_gameManager", gameManager, "_scoreVariation", 200, "_scoreMaxVar", 2600, "_timer", timerManager, "_textScore", Text("score", gameUI));
        // The timer is handed the IAction of the first answer slot only.
        Set(timerManager, "_button", answersButton[0].GetComponent<IAction>(), "_gameManager", gameManager, "_patientManager", patientsManager,
            "_spawnPos", spawner.transform, "_timerText", Text("temps du patient", gameUI), "_score", score);
        // A base of 120 seconds, so the game timer starts at "02 : 00"; the final score text lives
        // under the game-over screen.
        Set(timerEnd, "_gameManager", gameManager, "_timerManager", timerManager, "_timerEndSecBase", 120, "_timerEndText", Text("temps de jeu", gameUI),
            "_timerEndScoreText", Text("score final", gameOver), "_gameOver", gameOver, "_score", score);

        // Encyclopédie : 4 maladies et leurs symptômes par double page
        Sprite bookClose = new Sprite { name = "livre fermé" };
        // The book button is an image, not a text, and is clicked as "book"; it shares the
        // bookClose sprite with the encyclopedia.
        Image bookButton = Make("book", gameUI).AddComponent<Image>();
        bookButton.sprite = bookClose;
        _buttons["book"] = (bookButton.gameObject, encyclopedie.ShowBook);
        // Four disease and four symptom slots make up one double page.
        TextMeshProUGUI[] deceases = new TextMeshProUGUI[4];
        TextMeshProUGUI[] symptomes = new TextMeshProUGUI[4];
        for (int i = 0; i < 4; i++)
        {
            deceases[i] = Text("maladie " + (i + 1), book);
            symptomes[i] = Text("symptômes " + (i + 1), book);
        }
        // These must be created before the Set below, which reads their objects back from
        // _buttons.
        Button("left", book, "<", encyclopedie.TurnLeftPage);
        Button("right", book, ">", encyclopedie.TurnRightPage);
        Set(encyclopedie, "_patientManager", patientsManager, "_gameManager", gameManager, "_encyclopedieUI", book,
            "_boutonGauche", _buttons["left"].button, "_boutonDroit", _buttons["right"].button, "_boutonEncyclo", bookButton,
            "_encyclopedieFont", book.AddComponent<Image>(), "_bookOpen", new Sprite { name = "livre ouvert" }, "_bookClose", bookClose,
            "_deceases", deceases, "_symptomes", symptomes, "_page1", Text("page gauche", book, "1"), "_page2", Text("page droite", book, "2"),
            "_audioSource", audioSource, "_turnPage", new AudioClip { name = "page tournée" });

        // Panneau de pause
        Set(uiController, "_gameManager", gameManager, "_gamePauseUI", pauseUI, "_HTPUI", howToPlay, "_PauseUI", pausePanel, "_gameUI", gameUI);
        // All four sit under the pause panel, so they are clickable only while both "menu pause"
        // and "pause" are active.
        Button("resume", pausePanel, "Reprendre", uiController.Resume);
        Button("restart", pausePanel, "Recommencer", () => uiController.Restart("Game"));
        Button("menu", pausePanel, "Menu principal", () => uiController.BackToMenu("Menu"));
        Button("quit", pausePanel, "Quitter", uiController.OnQuit);
    }

    // Les maladies et leurs symptômes (au moins 4, au moins 3 symptômes chacune)
    private static DeceaseAndCause[] Diseases => new[]
    {
        new DeceaseAndCause("la grippe", new[] { "de la fièvre", "des courbatures", "une grande fatigue" }),
        new DeceaseAndCause("un rhume", new[] { "le nez qui coule", "des éternuements", "mal à la gorge" }),
        new DeceaseAndCause("une angine", new[] { "mal à la gorge", "du mal à avaler", "de la fièvre" }),
        new DeceaseAndCause("une gastro-entérite", new[] { "mal au ventre", "des nausées", "la diarrhée" }),
        new DeceaseAndCause("la varicelle", new[] { "des boutons qui grattent", "de la fièvre", "une grande fatigue" }),
        new DeceaseAndCause("une otite", new[] { "mal à l'oreille", "du mal à entendre", "de la fièvre" }),
        new DeceaseAndCause("une migraine", new[] { "mal à la tête", "peur de la lumière", "des nausées" }),
        new DeceaseAndCause("une conjonctivite", new[] { "les yeux rouges", "les paupières collées", "les yeux qui pleurent" }),
        new DeceaseAndCause("une bronchite", new[] { "une toux grasse", "du mal à respirer", "mal à la poitrine" }),
        new DeceaseAndCause("une entorse", new[] { "la cheville gonflée", "mal en marchant", "un bleu à la cheville" }),
        new DeceaseAndCause("une insolation", new[] { "mal à la tête", "la peau brûlante", "des vertiges" }),
        new DeceaseAndCause("la rougeole", new[] { "des plaques rouges", "de la fièvre", "les yeux qui pleurent", "une toux sèche" }),
    };
}
