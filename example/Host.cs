// The host's part: the scenes and prefabs that Unity would load, built in code with the names, components, fields
// and button wiring that the game's scripts look up; it opens "Start" and plays a player's taps, drags and waits
// read from standard input.
using System;
using System.Globalization;
using System.Linq;
using Bones2D;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes and prefabs that the scripts load, then replays text commands against them.
/// Within Host, time passes only in Wait, in frames of Step seconds.
/// </summary>
public static class Host
{
    /// <summary>
    /// Length of one simulated frame in seconds; every wait is rounded to a whole number of these.
    /// </summary>
    public const float Step = 0.05f;

    public static void Main()
    {
        // A fixed seed makes every run with the same input draw the same random numbers, such as
        // the parental gate's sum.
        UnityEngine.Random.InitState(1);
        Open();
        string line;
        // Reads commands until standard input ends, when ReadLine gives null.
        while ((line = Console.ReadLine()) != null)
        {
            // Each command is echoed after "> " so its output can be told apart from the next
            // command's.
            Console.WriteLine("> " + line);
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // An exception from one command is printed after "! " and the loop goes on, so
                // later commands still run.
                Console.WriteLine("! " + e.Message);
            }
        }
    }

    public static void Open()
    {
        // Build must run first, because it registers the builders that LoadScene and the scripts'
        // prefab loads look up by name.
        Build();
        SceneManager.LoadScene("Start");
        // Lets the new scene's scripts start and run for 0.2 s (4 frames) before the first
        // command.
        Wait(0.2f);
    }

    public static void Run(string line)
    {
        // Splits into at most three parts, so the third keeps its spaces: "type InputField 12 34"
        // sets the text "12 34".
        string[] word = line.Split(' ', 3);
        // An unknown verb does nothing, but the wait below still runs.
        switch (word[0])
        {
            case "click": Click(word[1]); break;
            case "drag": Drag(word[1], word[2]); break;
            // Sets the field's text directly; with no third word the field is cleared.
            case "type": GameObject.Find(word[1]).GetComponent<InputField>().text = word.Length > 2 ? word[2] : ""; break;
            // Invariant culture, so "0.5" parses with a dot whatever the machine's locale.
            case "wait": Wait(float.Parse(word[1], CultureInfo.InvariantCulture)); break;
            case "show": Show(word.Length > 1 ? word[1] : null); break;
            // A third word of "on" adds the named switch; any other third word removes it.
            case "switch": if (word[2] == "on") IAPScript.switches.Add(word[1]); else IAPScript.switches.Remove(word[1]); break;
            case "prefs": foreach (var pref in Engine.Prefs) Console.WriteLine(pref.Key + " = " + pref.Value); break;
        }
        // Each command that returns is followed by 0.2 s of frames, so what it started can move on
        // before the next command.
        Wait(0.2f);
    }

    static void Wait(float seconds)
    {
        // The frame count is seconds / Step, rounded: 0.2 gives 4, 0.07 gives 1.4 and so 1, and
        // zero or a negative value gives none.
        for (int i = 0; i < Math.Round(seconds / Step); i++) Engine.Frame(Step);
    }

    // A tap goes to the topmost button at the place of PATH, as Unity's raycast would: a lock over a shop's button.
    static void Click(string path)
    {
        Vector3 place = GameObject.Find(path).transform.position;
        // Drawn lists active objects parents first and roots in order, so the last match is the
        // one drawn on top. Last throws when no active button sits within 0.001 units of the
        // place.
        Button button = Engine.Roots.SelectMany(g => Drawn(g.transform)).Select(t => t.GetComponent<Button>())
            .Last(b => b != null && Vector3.Distance(b.transform.position, place) < 0.001f);
        // Prints the button actually hit, which can differ from PATH.
        Console.WriteLine("tap " + button.name);
        // Runs the button's persistent calls first, then its added listeners.
        button.onClick.Invoke();
    }

    static void Drag(string path, string ontoPath)
    {
        UGUIDrag drag = GameObject.Find(path).GetComponent<UGUIDrag>();
        // The pointer is put on ONTO's world position. Begin, drag and end are sent in that order,
        // so the dragged object already stands on the target when the OnEndDrag listeners run.
        PointerEventData pointer = new PointerEventData { position = GameObject.Find(ontoPath).transform.position };
        drag.OnBeginDrag(pointer);
        drag.OnDrag(pointer);
        drag.OnEndDrag(pointer);
    }

    static System.Collections.Generic.IEnumerable<Transform> Drawn(Transform t)
    {
        // An inactive object hides its whole subtree, so its children are skipped even when they
        // are active themselves.
        if (!t.gameObject.activeSelf) return Enumerable.Empty<Transform>();
        // Pre-order: an object comes before its children, and earlier siblings come before later
        // ones.
        return new[] { t }.Concat(t.Cast<Transform>().SelectMany(Drawn));
    }

    static void Show(string path)
    {
        // With no path, the listing starts from every root.
        Transform top = path == null ? null : GameObject.Find(path).transform;
        // Keeps the path's prefix so that printed names read as full paths: "Canvas/locks" gives
        // "Canvas/".
        string above = path != null && path.Contains('/') ? path.Substring(0, path.LastIndexOf('/') + 1) : "";
        foreach (Transform t in top == null ? Engine.Roots.SelectMany(g => Drawn(g.transform)) : Drawn(top))
        {
            string name = t.name;
            // Climbs to just below top's parent, so names start at top; with no top, the climb
            // goes all the way to the root. For example, "show Canvas/locks" prints Canvas/locks
            // and then Canvas/locks/evalute.
            for (Transform p = t.parent; p != null && p != top?.parent; p = p.parent) name = p.name + "/" + name;
            Text text = t.GetComponent<Text>();
            Image image = t.GetComponent<Image>();
            // A text is shown in quotes and a sprite's name in brackets; objects with neither
            // print only their path.
            Console.WriteLine(above + name + (text != null ? " \"" + text.text + "\"" : "") + (image?.sprite != null ? " [" + image.sprite.name + "]" : ""));
        }
    }

    /// <summary>
    /// A null parent makes a root object. x and y are local, so under a canvas they are pixels.
    /// </summary>
    static GameObject Node(Transform parent, string name, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    static Image Picture(Transform parent, string name, float x = 0, float y = 0, bool active = true)
    {
        return Node(parent, name, x, y, active).AddComponent<Image>();
    }

    static Text Label(Transform parent, string name)
    {
        return Node(parent, name).AddComponent<Text>();
    }

    /// <summary>
    /// The call is stored as the target, the method name and the button itself. On a tap, the
    /// public method of that name on the target's type is found by reflection and given the button,
    /// so names must match the scripts exactly, misspellings included.
    /// </summary>
    static GameObject Wire(GameObject go, MonoBehaviour target, string method)
    {
        Button button = go.AddComponent<Button>();
        button.onClick.AddPersistentListener(target, method, button);
        return go;
    }

    // A canvas in world space: 100 pixels to a unit.
    static Transform Canvas()
    {
        // Scale 0.01 makes children's local positions pixels: a node at x 450 lies 4.5 units right
        // in world space, where Click and Drag compare positions.
        GameObject canvas = new GameObject("Canvas");
        canvas.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        return canvas.transform;
    }

    // A dialog with its buttons in a row; each name is followed by its method.
    static void Dialog<T>(string path, Action<T> more, params string[] buttons) where T : MonoBehaviour, new()
    {
        Engine.Prefab(path, () =>
        {
            // The root is named after the path's last part: "prefab/GameSetting" gives
            // "GameSetting".
            GameObject root = Node(null, path.Substring(path.LastIndexOf('/') + 1));
            T dialog = root.AddComponent<T>();
            // Buttons come in (name, method) pairs. They are placed at x = i * 100 - 300, with i
            // stepping by 2: -300, -100, 100 and 300 for up to four buttons, all at y -200.
            for (int i = 0; i < buttons.Length; i += 2) Wire(Node(root.transform, buttons[i], i * 100 - 300, -200), dialog, buttons[i + 1]);
            // Extra children are added after the row of buttons.
            if (more != null) more(dialog);
            return root;
        });
    }

    static void Build()
    {
        Engine.Scene("Start", () =>
        {
            Transform canvas = Canvas();
            UI_Start ui = canvas.gameObject.AddComponent<UI_Start>();
            Picture(canvas, "sign", 0, 250).gameObject.AddComponent<DOTweenAnimation>();
            Label(Wire(Node(canvas, "btn_evalute", 450, 250), ui, "EvaluteBtnClick").transform, "txt_evalute");
            Label(Wire(Node(canvas, "btn_easy", -300, 0), ui, "Btn1Click").transform, "txt");
            Label(Wire(Node(canvas, "btn_normal", 0, 0), ui, "Btn2Click").transform, "txt");
            Label(Wire(Node(canvas, "btn_hard", 300, 0), ui, "Btn3Click").transform, "txt");
            Wire(Node(canvas, "btn_parent", -450, 250), ui, "ParentBtnClick");
            Wire(Node(canvas, "btn_machine", 0, -250), ui, "MachineBtnClick");
            GameObject locks = Node(canvas, "locks");
            locks.AddComponent<AllLockCon>();
            // The rating lock sits at btn_normal's spot (0, 0) and is built later, so while it is
            // active a tap on btn_normal lands on it.
            GameObject rate = Node(locks.transform, "evalute", 0, 0);
            Wire(rate, rate.AddComponent<unlockEvalute>(), "EvaluteBtnClick");
            // Placed on btn_hard's spot and built after it, so while active it takes the taps
            // meant for btn_hard. Its Button has no persistent call wired here.
            GameObject shopLock = Node(locks.transform, "lock", 300, 0);
            shopLock.AddComponent<Button>();
            shopLock.AddComponent<LockCon>();
        });
        Engine.Scene("shopscene", () =>
        {
            Transform canvas = Canvas();
            UI_shopscene ui = canvas.gameObject.AddComponent<UI_shopscene>();
            Picture(canvas, "bg");
            Picture(canvas, "desk", 0, -200);
            ui.drgonTrans = Node(canvas, "drgon", 0, -100).transform;
            // The demand bubble starts hidden. The dish row and the coin row share one spot.
            ui.demandTrans = Node(canvas, "demand", 200, 200, false).transform;
            Picture(Node(ui.demandTrans, "big").transform, "main");
            ui.dishTrans = Node(canvas, "dishes", 0, -300).transform;
            ui.coinTrans = Node(canvas, "coins", 0, -300).transform;
            for (int i = 1; i < 4; i++)
            {
                // Slots 1 to 3 sit at x -300, -150 and 0 and start hidden; each dish slot holds a
                // draggable "main".
                Picture(Picture(ui.dishTrans, i + "", i * 150 - 450, 0, false).transform, "main").gameObject.AddComponent<UGUIDrag>();
                Picture(ui.coinTrans, i + "", i * 150 - 450, 0, false);
            }
            // The holder of the choose button starts hidden.
            ui.btnTrans = Node(canvas, "btn", 0, 0, false).transform;
            Wire(Node(ui.btnTrans, "btn_choose", 300, -250), ui, "ChoosebtnClick");
            Wire(Node(canvas, "btn_quit", -450, 250), ui, "QuitBtnClick");
        });
        Engine.Scene("maingame", () =>
        {
            Transform canvas = Canvas();
            maingameC game = canvas.gameObject.AddComponent<maingameC>();
            Node(canvas, "main");
            game.completeTrans = Node(canvas, "complete", 500, 0).transform;
            // Slots 1 to 3 sit at y 100, 0 and -100, with their "main" pictures hidden.
            for (int i = 1; i < 4; i++) Picture(Picture(game.completeTrans, i + "", 0, 200 - i * 100).transform, "main", 0, 0, false);
            game.targetTrans = Node(canvas, "target", 0, 0, false).transform;
            Picture(game.targetTrans, "main");
            Picture(game.targetTrans, "light");
            Wire(Node(canvas, "btn_quit", -450, 250), game, "QuitBtnClick");
        });
        Engine.Scene("storeEgg", () =>
        {
            Transform canvas = Canvas();
            UI_storeEgg ui = canvas.gameObject.AddComponent<UI_storeEgg>();
            Label(Node(canvas, "gold", -300, 250).transform, "txt_goldnum");
            Transform eggs = Node(canvas, "eggs").transform;
            for (int i = 1; i < 4; i++)
            {
                GameObject egg = Node(eggs, "egg" + i, i * 250 - 500, 0);
                EggCon con = egg.AddComponent<EggCon>();
                // Eggs cost 3, 6 and 9 coins and stand at x -250, 0 and 250.
                con.coinNum = i * 3;
                // The button is the egg picture itself; its price label hangs 100 pixels below it.
                Label(Node(Wire(Picture(egg.transform, "egg").gameObject, con, "BuyEggClcik").transform, "price", 0, -100).transform, "txt_price");
                Picture(egg.transform, "main", 0, 0, false);
            }
            Node(canvas, "lightparent");
            Wire(Node(canvas, "btn_quit", -450, 250), ui, "QuitBtnClcik");
        });

        foreach (int n in new[] { 4, 5, 6 })
        {
            // Each size gets its own builder. The foreach variable is fresh on each pass, so each
            // lambda keeps its own n.
            Engine.Prefab("prefab/Game" + n + "x" + n, () =>
            {
                GameObject root = Node(null, "Game" + n + "x" + n);
                GenerateGame game = root.AddComponent<GenerateGame>();
                Picture(Node(Node(root.transform, "bg").transform, "bg").transform, "dishs", -1000, 0);
                game.chooseTrans = Node(root.transform, "board").transform;
                // Board cells 0 to n*n-1 run in rows of n, 100 pixels apart from (-300, 250): for
                // n 4, cell 5 is at (-200, 150).
                for (int i = 0; i < n * n; i++) Picture(Picture(game.chooseTrans, i + "", (i % n) * 100 - 300, 250 - (i / n) * 100).transform, "main");
                game.DragTrans = Node(root.transform, "drags", 1000, 0).transform;
                // Four draggable pieces, 0 to 3, at y 200, 80, -40 and -160 inside the drags
                // holder.
                for (int i = 0; i < 4; i++) Picture(Node(game.DragTrans, i + "", 350, 200 - i * 120).AddComponent<UGUIDrag>().transform, "main");
                return root;
            });
        }
        foreach (string dinosaur in new[] { "rex", "coco" })
        {
            Engine.Prefab("drgonPrefab/" + dinosaur, () =>
            {
                GameObject root = Node(null, dinosaur, 620, 60);
                root.AddComponent<Armature>();
                root.AddComponent<Animator>();
                Node(root.transform, "mouth", 0.5f, 1.5f);
                return root;
            });
        }
        foreach (string path in new[] { "prefab/light", "Particle/Prefab/Sparkleyellow", "Particle/Prefab/SparkleyellowFullScreen" })
        {
            // Each is a single picture named after the path's last part, such as "Sparkleyellow".
            Engine.Prefab(path, () => Picture(null, path.Substring(path.LastIndexOf('/') + 1)).gameObject);
        }
        Engine.Prefab("prefab/gold", () =>
        {
            GameObject gold = Node(null, "gold", -300, 250);
            Node(gold.transform, "pos");
            Label(gold.transform, "txt_goldnum");
            return gold;
        });
        Dialog<ParentalGate>("prefab/ParentalGate", gate =>
        {
            Label(gate.transform, "txt_question");
            Node(gate.transform, "InputField").AddComponent<InputField>();
        }, "btn_confirm", "ConfirmBtnClick", "btn_quit", "QuitBtnClick");
        Dialog<LorroFen_Evalute>("prefab/LorroFen_Evalute", null, "btn_yes", "YesBtnClcik", "btn_quit", "QuitBtnClcik");
        Dialog<UI_normalshop>("prefab/UI_normalshop", shop =>
        {
            Label(Node(shop.transform, "main").transform, "txt_info");
            Picture(shop.transform, "buyImg", 0, 0, false);
        }, "btn_buy", "BuyBtnClick", "btn_ad", "ADBtnClick", "btn_quit", "QuitBtnClick");
        Dialog<RewardAD>("prefab/RewardAD", null, "btn_ad", "ADBtnClick", "btn_quit", "QuitBtnClick");
        Dialog<UI_shop3>("prefab/UI_shop3", shop =>
        {
            Picture(shop.transform, "single");
            Label(Node(shop.transform, "main").transform, "txt_info");
            Picture(shop.transform, "buyImg", 0, 0, false);
        }, "btn_buyall", "BuyAllBtnClick", "btn_single", "BuySingleBtnClick", "btn_quit", "QuitBtnClick");
        Dialog<GameSettingCon>("prefab/GameSetting", page =>
        {
            GameObject main = Node(page.transform, "main");
            // Moves every other child, the buttons, under main, so showing main shows them.
            // ToArray takes the list first, because reparenting changes the children being walked.
            foreach (Transform button in page.transform.Cast<Transform>().Where(t => t != main.transform).ToArray()) button.SetParent(main.transform);
        }, "btn_restore", "RestoreBtnClick", "btn_exchange", "ExchangeBtnClick", "btn_about", "AboutUsBtnClick", "btn_close", "QuitBtnClick");
        Dialog<UI_Exchange>("prefab/UI_Exchange", exchange => Node(exchange.transform, "InputField").AddComponent<InputField>(),
            "btn_confirm", "ConfirmBtnClick", "btn_quit", "QuitBrnClick");
        Dialog<UI_AboutUs>("prefab/UI_AboutUs", about =>
        {
            // A hidden inner panel with its own confirm and close buttons, beside the row of four.
            GameObject bg1 = Node(about.transform, "bg1", 0, 0, false);
            Wire(Node(bg1.transform, "btn_confirm", -100, 0), about, "ConfirmBtnClick");
            Wire(Node(bg1.transform, "btn_close", 100, 0), about, "CloseBgClick");
        }, "btn_wechat", "WeChatBrnClick", "btn_phone", "PhoneBrnClick", "btn_mail", "MailBrnClick", "btn_quit", "QuitBrnClick");
    }
}
