// Does Unity's part for the game's scripts: builds the CustomGame and Credits scenes in code as
// their scene files would, runs frames, and turns a player's actions, one a line on standard
// input, into the events Unity would send.
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CreditObject = CreditsManager.CreditObject;
using CreditType = CreditsManager.CreditObject.CreditType;

public static class Example
{
    const string Actions = "actions: enter|exit|down|up|click PATH, type PATH TEXT, frames N, focus on|off, open SCENE, show [PATH]";

    /// <summary>
    /// Runs before Main, so both scene builders are registered and the ColorManager template exists
    /// before the first open action.
    /// </summary>
    static Example()
    {
        // These keys are the SCENE names that open accepts; Host.Load clears the scene for any
        // other name but builds nothing.
        Host.scenes["CustomGame"] = BuildCustomGame;
        Host.scenes["Credits"] = BuildCredits;

        GameObject colors = new GameObject("ColorManager");
        // Prefab takes the object out of Host.roots, so scene loads never destroy it and
        // Resources.Load finds it by the name ColorManager.
        Host.Prefab(colors);
        // The component is added after the move, and an object outside Host.roots is never active
        // in the hierarchy, so this template's OnEnable never runs. Theme leaves alpha at 1.
        colors.AddComponent<ColorManager>().colorInfo = new[]
        {
            Theme("ButtonBG", 0.15f, 0.2f, 0.3f),
            Theme("Button Hover", 0.3f, 0.6f, 0.9f),
            Theme("ButtonText", 1f, 1f, 1f),
            Theme("AlternatingLeaderboard1", 0.9f, 0.9f, 0.9f),
            Theme("AlternatingLeaderboard2", 0.8f, 0.8f, 0.8f),
            Theme("MainMenuBG", 0.1f, 0.1f, 0.2f)
        };
    }

    public static void Main(string[] args)
    {
        // With no argument the CustomGame scene opens. The open action also runs one frame, so
        // Start has run in the new scene before the first input line is read.
        Do("open " + (args.Length > 0 ? args[0] : "CustomGame"));
        string line;

        while ((line = Console.ReadLine()) != null)
        {
            // A failing action is logged and the loop goes on to the next line. Examples are a
            // path that matches nothing or a non-number after frames. No frame runs for a failed
            // action.
            try
            {
                Do(line);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    // One action; each but show and frames takes one frame, as Unity handles input within a frame.
    public static void Do(string line)
    {
        // Splits into at most three words, so the TEXT of a type action keeps its spaces. For
        // example "type Canvas/Settings/GridSize 1 2" gives "type", "Canvas/Settings/GridSize" and
        // "1 2". A PATH cannot contain a space.
        string[] words = line.Split(' ', 3);

        switch (words[0])
        {
            case "enter":
            case "exit":
            case "down":
            case "up":
            case "click":
                // Every pointer action needs a PATH, because words[1] is read without a length
                // check.
                Pointer(words[0], Find(words[1]));
                break;
            case "type":
                InputField field = Find(words[1]).GetComponent<InputField>();
                // Typing with no TEXT clears the field. The whole text is replaced and onEndEdit
                // then fires with it, as the end of an edit would, so the listener Field attached
                // gets the new value.
                field.text = words.Length > 2 ? words[2] : "";
                field.onEndEdit.Invoke(field.text);
                break;
            case "focus":
                // Any second word other than on counts as off. Every live behaviour with an
                // OnApplicationFocus method gets the value, GameManager among them.
                Host.Send("OnApplicationFocus", words[1] == "on");
                break;
            case "open":
                // The scene is replaced at once. The frame run after the switch lets its
                // behaviours run Start.
                SceneManager.LoadScene(words[1]);
                break;
            case "frames":
                // Runs exactly N frames, with no extra one after. At the fixed deltaTime of 1/60,
                // "frames 60" moves time on by one second. Zero or a negative number runs none.
                for (int i = int.Parse(words[1]); i > 0; i--)
                    Host.Frame();
                return;
            case "show":
                // Printing runs no frame, so show can be used between actions to see their effect
                // without changing anything.
                Console.WriteLine("scene " + Host.scene);
                if (words.Length > 1)
                    Show(Find(words[1]), words[1]);
                else
                    Host.roots.ForEach(root => Show(root.transform, root.name));
                return;
            default:
                Console.WriteLine(Actions);
                return;
        }

        // This frame lets Update and coroutines react to the action. For example, after a down
        // action Input.GetMouseButton(0) is true during this Update.
        Host.Frame();
    }

    /// <summary>
    /// Handlers are called only on the target itself, not on its parents. They get an empty
    /// PointerEventData, and a target lacking an interface skips that step.
    /// </summary>
    static void Pointer(string action, Transform target)
    {
        PointerEventData pointer = new PointerEventData();

        if (action == "enter")
            target.GetComponent<IPointerEnterHandler>()?.OnPointerEnter(pointer);

        if (action == "exit")
            target.GetComponent<IPointerExitHandler>()?.OnPointerExit(pointer);

        // A click is down and then up on the same object. Host.mouseDown follows these steps, so
        // the button reads as held between separate down and up actions.
        if (action == "down" || action == "click")
        {
            Host.mouseDown = true;
            target.GetComponent<IPointerDownHandler>()?.OnPointerDown(pointer);
        }

        if (action == "up" || action == "click")
        {
            Host.mouseDown = false;
            target.GetComponent<IPointerUpHandler>()?.OnPointerUp(pointer);
        }

        Button button = target.GetComponent<Button>();

        // onClick fires only for click, after the up handler, and only when the target has a
        // Button whose interactable is true.
        if (action == "click" && button && button.interactable)
            button.onClick.Invoke();
    }

    // A path of object names from a root; a number picks a child by its index.
    public static Transform Find(string path)
    {
        Transform found = null;

        // The first name picks a root, and each later name picks a child. A whole number is read
        // as an index, so Canvas/0 is Canvas's first child, and a child whose name is all digits
        // can only be reached by its index. With duplicate names the first match wins.
        foreach (string name in path.Split('/'))
        {
            found = found == null ? Host.roots.Find(root => root.name == name)?.transform : int.TryParse(name, out int index) ? found.GetChild(index) : found.Find(name);

            // An index outside the children makes GetChild throw an ArgumentOutOfRangeException
            // before this check is reached.
            if (found == null)
                throw new ArgumentException("No object at " + path);
        }

        return found;
    }

    // The object and each active one below it: path, position, size, scale, text, colour, fill, interactable.
    static void Show(Transform transform, string path)
    {
        // Only activeSelf is checked, so a hidden object such as the LevelList/Row template prints
        // nothing and its children are skipped with it.
        if (!transform.gameObject.activeSelf)
            return;

        // The cast holds because the GameObject constructor gives every object a RectTransform.
        RectTransform rect = (RectTransform)transform;
        string line = path + " pos" + rect.anchoredPosition + " size" + rect.sizeDelta + " scale" + transform.localScale;
        Graphic graphic = transform.GetComponent<Graphic>();
        Image image = transform.GetComponent<Image>();
        Button button = transform.GetComponent<Button>();
        // Text is taken from the first of TextMeshProUGUI, Text and InputField found on the
        // object; with none of them the line has no quoted text.
        string text = transform.GetComponent<TextMeshProUGUI>()?.text ?? transform.GetComponent<Text>()?.text ?? transform.GetComponent<InputField>()?.text;

        if (text != null)
            line += " \"" + text + "\"";

        if (graphic)
            line += " color" + graphic.color;

        // A fill is printed only below 1. For example, a hold ring at 0.25 adds " fill 0.25",
        // while a full or plain Image adds nothing.
        if (image && image.fillAmount < 1f)
            line += " fill " + image.fillAmount.ToString("F2");

        if (button)
            line += button.interactable ? " interactable" : " not interactable";

        Console.WriteLine(line);

        for (int i = 0; i < transform.childCount; i++)
            Show(transform.GetChild(i), path + "/" + transform.GetChild(i).gameObject.name);
    }

    static ColorManager.ColorInfo Theme(string name, float r, float g, float b)
    {
        return new ColorManager.ColorInfo { name = name, color = new Color(r, g, b) };
    }

    static GameObject Make(string name, Transform parent)
    {
        GameObject made = new GameObject(name);
        // A null parent leaves the object a root in Host.roots; any other parent takes it out of
        // the roots.
        made.transform.parent = parent;
        return made;
    }

    /// <summary>
    /// Host.Load has already destroyed the previous scene's managers. Their Instance then compares
    /// equal to null, so these new copies take over in their OnEnable.
    /// </summary>
    static void Managers()
    {
        Make("GameManager", null).AddComponent<GameManager>();
        Make("SoundEffectManager", null).AddComponent<SoundEffectManager>().buttonHover = new AK.Wwise.Event { Name = "Play_ButtonHover" };
        Make("LoadingScreen", null).AddComponent<LoadingScreen>();
    }

    /// <summary>
    /// Builds a 200 by 50 button with an Image, a Mask, a clear Fill image and a Text label showing
    /// its name. The action goes to onHold when holdToConfirm is set, and otherwise to the Button's
    /// onClick.
    /// </summary>
    static CustomButton MakeButton(Transform parent, string name, Action action, bool holdToConfirm = false)
    {
        GameObject made = Make(name, parent);
        made.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 50f);
        made.AddComponent<Image>();
        made.AddComponent<Mask>();
        Button button = made.AddComponent<Button>();
        Make("Fill", made.transform).AddComponent<Image>().color = Color.clear;
        Make("Text", made.transform).AddComponent<TextMeshProUGUI>().text = name;

        // During a scene build OnEnable is held back until the whole scene exists. The children
        // above and the events set below are therefore in place before CustomButton's OnEnable.
        CustomButton custom = made.AddComponent<CustomButton>();
        custom.pressSound = new AK.Wwise.Event { Name = "Play_ButtonPress" };
        custom.onEnter = new UnityEvent();
        custom.onExit = new UnityEvent();
        custom.onHold = new UnityEvent();
        custom.holdToConfirm = holdToConfirm;

        // A hold button adds no onClick listener, so a plain click action calls nothing directly.
        // Its HoldToConfirm ring starts at fillAmount 0.
        if (holdToConfirm)
        {
            custom.onHold.AddListener(action);
            GameObject hold = Make("HoldToConfirm", made.transform);
            hold.AddComponent<Image>().fillAmount = 0f;
            Make("Spinner", hold.transform);
        }
        else
        {
            button.onClick.AddListener(action);
        }

        return custom;
    }

    /// <summary>
    /// The InputField holds the starting text and passes each end of edit to onEndEdit. The
    /// returned CustomInputField is what CustomGameManager keeps.
    /// </summary>
    static CustomInputField Field(Transform parent, string name, string text, Action<string> onEndEdit)
    {
        GameObject field = Make(name, parent);
        field.AddComponent<Image>();
        InputField input = field.AddComponent<InputField>();
        input.text = text;
        input.onEndEdit.AddListener(onEndEdit);
        return field.AddComponent<CustomInputField>();
    }

    static void BuildCustomGame()
    {
        Managers();
        Transform canvas = Make("Canvas", null).transform;
        Transform settings = Make("Settings", canvas).transform;
        CustomGameManager manager = Make("CustomGameManager", canvas).AddComponent<CustomGameManager>();

        // For example, "type Canvas/Settings/GridSize 12" calls OnEndEditGridSize("12"), followed
        // by one frame.
        manager.gridSize = Field(settings, "GridSize", "8", manager.OnEndEditGridSize);
        manager.bacteriaBonusPower = Field(settings, "BacteriaBonusPower", "50", manager.OnEndEditBacteriaBonusPower);
        manager.startingPower = Field(settings, "StartingPower", "50", manager.OnEndEditStartingPower);
        manager.dosagesPerTurn = Field(settings, "DosagesPerTurn", "3", manager.OnEndEditDosagesPerTurn);
        manager.turnsToWin = Field(settings, "TurnsToWin", "20", manager.OnEndEditTurnsToWin);
        manager.researchPerLevel = Field(settings, "ResearchPerLevel", "5", manager.OnEndEditResearchPerLevel);
        manager.minPower = Field(settings, "MinPower", "2", manager.OnEndEditMinimumBacteriaPower);
        manager.clumpiness = Field(settings, "Clumpiness", "0.5", manager.OnEndEditBacteriaClumpiness);
        manager.resilientSpawnChance = Field(settings, "ResilientSpawnChance", "0.1", manager.OnEndEditResilientSpawnChance);

        GameObject levelCode = Make("LevelCode", canvas);
        manager.levelCode = levelCode.AddComponent<InputField>();
        // Text typed into LevelCode reaches SetStringLoad. The CopyHint child below it carries
        // both a TextMeshProUGUI and CopyText.
        manager.levelCode.onEndEdit.AddListener(manager.SetStringLoad);
        GameObject copyHint = Make("CopyHint", levelCode.transform);
        copyHint.AddComponent<TextMeshProUGUI>();
        copyHint.AddComponent<CopyText>();

        MakeButton(canvas, "ShowCode", manager.DisplayCode);
        MakeButton(canvas, "LoadCode", manager.LoadStringLevel);
        MakeButton(canvas, "Levels", manager.LoadLevels);
        CustomButton load = MakeButton(canvas, "Load", manager.LoadLevelData);
        // Load starts disabled and not interactable, so "click Canvas/Load" invokes nothing until
        // something sets interactable.
        load.enabled = false;
        load.GetComponent<Button>().interactable = false;

        manager.customGamesParent = Make("LevelList", canvas).transform;
        GameObject row = Make("Row", manager.customGamesParent);
        row.AddComponent<Image>();
        CustomGameButton rowButton = row.AddComponent<CustomGameButton>();
        rowButton.manager = manager;
        // The row template gets the Load Button through CustomGameButton's non-public instance
        // field loadLevelButton. GetField returns null for a name that does not match, and
        // SetValue then throws.
        typeof(CustomGameButton).GetField("loadLevelButton", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(rowButton, load.GetComponent<Button>());
        Make("LevelName", row.transform).AddComponent<TextMeshProUGUI>();
        GameObject trash = Make("TrashButton", row.transform);
        trash.GetComponent<RectTransform>().anchoredPosition = new Vector2(110f, 0f);
        Button trashButton = trash.AddComponent<Button>();
        // The trash Button starts not interactable, so a click on it does not reach DeleteLevel
        // while it stays that way.
        trashButton.interactable = false;
        trashButton.onClick.AddListener(manager.DeleteLevel);
        // The row is deactivated while the scene is still loading, so the template's
        // CustomGameButton never becomes live and gets no OnEnable, Start or Update.
        row.SetActive(false);
    }

    /// <summary>
    /// A Space entry makes no object, leaves RectTransform unset and only carries its spacing. An
    /// Image entry gets an Image, and every other type gets a Text holding text.
    /// </summary>
    static CreditObject Credit(Transform content, string name, CreditType type, float spacing, string text = "")
    {
        CreditObject credit = new CreditObject { type = type, spacing = spacing };

        if (type == CreditType.Space)
            return credit;

        GameObject made = Make(name, content);
        credit.RectTransform = made.GetComponent<RectTransform>();

        if (type == CreditType.Image)
            made.AddComponent<Image>();
        else
            made.AddComponent<Text>().text = text;

        return credit;
    }

    static void BuildCredits()
    {
        Managers();
        Transform canvas = Make("Canvas", null).transform;
        CreditsManager credits = Make("Credits", canvas).AddComponent<CreditsManager>();
        Transform content = Make("Content", credits.transform).transform;
        credits.rectTransform = content.GetComponent<RectTransform>();

        // FormatCredits receives the entries in this order. The Space entry passes a null name
        // because Credit makes no object for it.
        credits.Credits = new List<CreditObject>
        {
            Credit(content, "Header", CreditType.Header, 0f, "Credits"),
            Credit(content, "Design", CreditType.Entry, 100f, "Design and programming"),
            Credit(content, "Sound", CreditType.Entry, 100f, "Music and sound"),
            Credit(content, null, CreditType.Space, 100f),
            Credit(content, "Logo", CreditType.Image, 150f)
        };

        // Found by name, so it depends on the Header entry above. Star1 and Star2 are made after
        // CreditsHeader is added, which is fine because OnEnable waits until the build is done.
        Transform header = content.Find("Header");
        header.gameObject.AddComponent<CreditsHeader>();
        Make("Star1", header);
        Make("Star2", header);
        // This runs during the build, before any behaviour in the Credits scene gets OnEnable or
        // Start.
        credits.FormatCredits();

        // Back is a hold-to-confirm button: ReturnToMainMenu goes to onHold, and its onClick has
        // no listener.
        MakeButton(canvas, "Back", credits.ReturnToMainMenu, true);
    }
}
