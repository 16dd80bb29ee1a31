// Does Unity's part for the game's scripts: builds the objects that a scene holds, with the values
// its inspector would give, plays frames through the stand-in's player loop and taps as EasyTouch
// does. Usage: dotnet run --project example -- SCENE [TAP ...], SCENE being CarSelect, Upgrade,
// LevelSelect or Race.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds each scene of the game by hand in the UnityEngine classes, sets the scripts' fields as
/// the scene's inspector would, then plays frames and sends taps, for Main and for the tests alike.
/// Every builder calls Game first, which unloads the previous scene, restarts the clock and makes a
/// new GameManager whose Awake points GameManager.me at it. Prefab leaves objects in Resources,
/// outside the scene, for the scripts to load and copy. Play turns seconds into frames of length
/// Step, Tap sends one touch to a menu, and Run and Report print the state after each tap.
/// </summary>
public static class Program
{
    /// <summary>
    /// Length of one frame in seconds, so 50 frames make a second: Play(1f) runs 50 frames and
    /// Play(Step) runs exactly one.
    /// </summary>
    public const float Step = 0.02f;

    public static void Main(string[] args)
    {
        // With no argument the scene is empty text, which matches no case and ends in the usage
        // line with exit code 2.
        string scene = args.Length > 0 ? args[0] : "";
        // Each argument after the scene is one tap: the name of an object, such as droite or Buy,
        // sent in the order given.
        string[] taps = args.Skip(1).ToArray();
        switch (scene)
        {
            case "CarSelect":
                MenuCreatorCar carMenu = CarSelect();
                // The lambda is read again after each tap, so it shows the page and whether Buy is
                // active at that moment.
                Run(carMenu, taps, () => $"page {carMenu.page}, Buy {(carMenu.buy.activeSelf ? "shown" : "hidden")}, "
                    + $"money label {carMenu.money.Text}");
                break;
            case "Upgrade":
                menuboost upgradeMenu = Upgrade();
                Run(upgradeMenu, taps, () => $"page {upgradeMenu.page}, cash {Text("cash")}, bars "
                    + string.Join(" ", Enumerable.Range(0, 4).Select(i => Text("info" + i))) + $", txt {upgradeMenu.txt.Text}");
                break;
            case "LevelSelect":
                Menu_info[] buttons = LevelSelect();
                // One frame is enough here because nothing is tapped: the first Frame after
                // building calls Start on the new live scripts.
                Play(Step);
                foreach (Menu_info b in buttons)
                    Console.WriteLine($"level {b.name}: score '{b.txt_score.Text}', {(b.cadena.activeSelf ? "locked" : "open")}, "
                        + $"number '{b.transform.Find("txt_level").GetComponent<EasyFontTextMesh>().Text}'");
                break;
            case "Race":
                RaceScene race = Race();
                // Fifty frames, so Update, OnAnimatorIK and LateUpdate have each run many times
                // before the values are printed.
                Play(1f);
                Console.WriteLine($"arrow rotation {race.arrow.transform.rotation}");
                Console.WriteLine($"swing arm angle {race.suspension.transform.localEulerAngles.x:0.##}");
                Console.WriteLine($"rag doll velocity {race.ragDoll.rig_one.velocity}");
                Animator animator = race.rider.GetComponent<Animator>();
                Console.WriteLine($"rider body {animator.bodyPosition}");
                // Lists the four goals in enum order: LeftFoot, RightFoot, LeftHand, RightHand. A
                // goal that was never set prints as zero.
                foreach (AvatarIKGoal goal in Enum.GetValues<AvatarIKGoal>())
                    Console.WriteLine($"rider {goal} at {animator.GetIKPosition(goal)}, weights "
                        + $"{animator.GetIKPositionWeight(goal)}/{animator.GetIKRotationWeight(goal)}");
                break;
            default:
                Console.WriteLine("usage: SCENE [TAP ...], SCENE being CarSelect, Upgrade, LevelSelect or Race");
                Environment.ExitCode = 2;
                break;
        }
    }

    // Opens a menu, then taps each name in turn, letting a spin end before the next.
    static void Run(MonoBehaviour menu, string[] taps, Func<string> state)
    {
        // Plays one second of frames first, so Start has run and the menu is open before the first
        // report.
        Play(1f);
        Console.WriteLine("opened: " + Report(state));
        foreach (string name in taps)
        {
            Tap(menu, name);
            // Waits two seconds after each tap, which is longer than the longest spin the tests
            // see (1.5 s on the upgrade menu), so the next tap is not dropped.
            Play(2f);
            Console.WriteLine($"tap {name}: " + Report(state));
        }
    }

    static string Report(Func<string> state)
    {
        GameManager game = GameManager.me;
        // Indexes of the owned cars: 0 at the start, and 0,1 once car 1 is bought.
        string owned = string.Join(",", Enumerable.Range(0, game.car.Length).Where(i => game.car[i].igot));
        // loadedLevelName holds whatever LoadLevel last recorded, so a tap on Start or readybt
        // shows here as the next level's name.
        return $"money {game.money}, owned cars [{owned}], level {Application.loadedLevelName}, " + state();
    }

    public static void Play(float seconds)
    {
        // The bound stops half a step early to absorb float drift. For Play(0.1f), t after five
        // steps can sit just under 0.1, so comparing with 0.1 itself could run a sixth frame;
        // comparing with 0.09 runs exactly five.
        for (float t = 0; t < seconds - Step / 2; t += Step) PlayerLoop.Frame(Step);
    }

    // A touch as EasyTouch reports it: the picked object, sent to the menu's object.
    public static void Tap(MonoBehaviour menu, string name)
    {
        // Find skips inactive objects, so a tap on a hidden button arrives with a null pickObject.
        // The message goes to each script on the menu's object that has On_TouchStart.
        menu.gameObject.SendMessage("On_TouchStart", new Gesture { pickObject = GameObject.Find(name) });
    }

    static GameObject Make(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    static EasyFontTextMesh Label(string name, Transform parent = null)
    {
        return Make(name, parent).AddComponent<EasyFontTextMesh>();
    }

    public static string Text(string label)
    {
        // Throws if the label is missing or inactive, since Find then returns null.
        return GameObject.Find(label).GetComponent<EasyFontTextMesh>().Text;
    }

    static GameObject Prefab(string name, params string[] children)
    {
        GameObject prefab = Make(name);
        foreach (string child in children) Make(child, prefab.transform);
        // Put takes the prefab and its children out of the scene without destroying them. Find and
        // the frames then skip it, while Resources.Load and Instantiate can still use it. A later
        // Put under the same name replaces it.
        Resources.Put(name, prefab);
        return prefab;
    }

    // Opens a scene with the game's state: three cars (the first owned), eight upgrades, 20
    // levels' stars and five levels' scores.
    public static GameManager Game(string scene)
    {
        // Must come before any Make: it removes everything a previous scene or test built and sets
        // Time.time back to 0.
        PlayerLoop.NewScene();
        Application.loadedLevelName = scene;
        // AddComponent runs Awake at once, so GameManager.me already points here before the fields
        // below are set.
        GameManager game = Make("GameManager").AddComponent<GameManager>();
        game.money = 25000;
        // The cars cost 8000, 16000 and 24000, and only car 0 is owned. Each car's model is a
        // prefab, car0 to car2. The upgrade tests read atk, def, level and nitro back as the
        // levels of the first four upgrades.
        game.car = Enumerable.Range(0, 3).Select(i => new Car
        {
            iam = Prefab("car" + i), igot = i == 0, cost = 8000 * (i + 1), atk = i, def = 1, level = 2, nitro = i + 1
        }).ToArray();
        // Upgrade i costs 100 × (i + 1): 100 for button 0 up to 800 for button 7.
        game.stuff = Enumerable.Range(0, 8).Select(i => new Stuff { cost = 100 * (i + 1) }).ToArray();
        // The first five levels get 3, 2, 1, 3, 2 stars (3 − i mod 3), and the other fifteen get
        // 0.
        game.levelStars = Enumerable.Range(0, 20).Select(i => i < 5 ? 3 - i % 3 : 0).ToArray();
        // Scores by level index. Because lvl[3] is 0, the level select test expects levels 4 and 5
        // to be locked.
        game.lvl = new[] { 0, 1200, 800, 0, 0, 0 };
        // Three values, one per upgrade page. Outside CarSelect, buy charges 500 on the first
        // page.
        game.igotlvl = new[] { 500, 1500, 3000 };
        return game;
    }

    public static MenuCreatorCar CarSelect()
    {
        Game("CarSelect");
        // The level button that the car menu copies. The tests find twenty copies named 1 to 20,
        // each with these four children.
        GameObject prefab = Prefab("BtContainer", "Locked", "Stars", "BtBase", "A_LevelText");
        prefab.transform.Find("A_LevelText").gameObject.AddComponent<TextMesh>();
        // Plain objects for taps to pick by name. They need no components, because the Gesture
        // carries the object itself.
        foreach (string name in new[] { "droite", "gauche", "Buy", "BuyAll", "Start", "select_menu" }) Make(name);
        MenuCreatorCar menu = Make("Menu").AddComponent<MenuCreatorCar>();
        // The buy test checks isPlaying on this source.
        menu.son = menu.gameObject.AddComponent<AudioSource>();
        menu.money = Label("money");
        menu.buy = GameObject.Find("Buy");
        menu.pos = Make("pos");
        // The tests expect the previewed car to be placed exactly at this position.
        menu.pos.transform.position = new Vector3(0, 1, 5);
        menu.car = Prefab("preview");
        // The scene that a tap on Start loads.
        menu.level = "Upgrade";
        return menu;
    }

    /// <summary>
    /// The scene parameter lets a test open the upgrade menu as if in CarSelect, where buy buys the
    /// page's car instead of a level.
    /// </summary>
    public static menuboost Upgrade(string scene = "Upgrade")
    {
        Game(scene);
        // Buttons 0 to 7 match the eight upgrades made in Game.
        foreach (string name in new[] { "0", "1", "2", "3", "4", "5", "6", "7", "droite", "gauche", "buy", "readybt", "select_menu" })
            Make(name);
        for (int i = 0; i < 4; i++) Label("info" + i);
        menuboost menu = Make("Menu").AddComponent<menuboost>();
        menu.ready = false;
        menu.son = menu.gameObject.AddComponent<AudioSource>();
        Label("cash");
        menu.txt = Label("txt");
        menu.level = "Race";
        return menu;
    }

    /// <summary>
    /// Makes buttons named 1 to 5. Each has a Collider, score and number labels, and the obj and
    /// cadena children that the test expects to be shown or hidden per level.
    /// </summary>
    public static Menu_info[] LevelSelect()
    {
        Game("LevelSelect");
        return Enumerable.Range(1, 5).Select(level =>
        {
            GameObject button = Make(level.ToString());
            button.AddComponent<Collider>();
            Label("txt_score", button.transform);
            Label("txt_level", button.transform);
            Menu_info info = button.AddComponent<Menu_info>();
            info.obj = Make("obj", button.transform);
            info.cadena = Make("cadena", button.transform);
            return info;
        }).ToArray();
    }

    public class RaceScene
    {
        public flechelook arrow;
        public RearSuspension suspension;
        public RagDollHelp ragDoll;
        public Mecka rider;
    }

    public static RaceScene Race()
    {
        Game("Race");
        var race = new RaceScene();
        race.arrow = Make("arrow").AddComponent<flechelook>();
        GameObject finish = Make("finish");
        // The only object with this tag, so FindGameObjectWithTag("Finish") returns it.
        finish.tag = "Finish";
        finish.transform.position = new Vector3(30, 4, 30);

        race.suspension = Make("swingarm").AddComponent<RearSuspension>();
        race.suspension.maxAngle = 20;
        race.suspension.rearWheel = Make("wheel").AddComponent<IRDSWheel>();
        // The wheel reports this compression unchanged on every frame.
        race.suspension.rearWheel.compression = 1;

        GameObject car = Make("car");
        car.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 20);
        race.ragDoll = Make("ragdoll").AddComponent<RagDollHelp>();
        // The hips body is rig_one, whose velocity Main prints. The head is a second Rigidbody
        // under the same parent.
        race.ragDoll.rig_one = Make("hips", race.ragDoll.transform).AddComponent<Rigidbody>();
        Make("head", race.ragDoll.transform).AddComponent<Rigidbody>();
        race.ragDoll.car = car;
        race.ragDoll.lerp = 10;
        race.ragDoll.Force = new Vector3(0, 5, 0);

        // Made before the rider, so it is already in the scene when the rider's Awake runs inside
        // the AddComponent below.
        Make("LevelManager").AddComponent<LevelManager>();
        GameObject rider = Make("rider");
        // The Animator goes on before Mecka. PlayerLoop sends OnAnimatorIK only to scripts whose
        // object has an Animator, and Main reads the goals back from it.
        rider.AddComponent<Animator>();
        race.rider = rider.AddComponent<Mecka>();
        race.rider.body = Make("seat").transform;
        race.rider.body.position = new Vector3(0, 1, 0);
        race.rider.look = Make("road ahead");
        race.rider.leftFootObj = Target("left peg", -0.3f, 0.5f, 1);
        race.rider.rightFootObj = Target("right peg", 0.3f, 0.5f, 1);
        race.rider.leftHandObj = Target("left grip", -0.4f, 1.4f, 0.7f);
        race.rider.rightHandObj = Target("right grip", 0.4f, 1.4f, 0.7f);
        // The foot rotation weights are left at 0, so the weights Main prints for the feet end in
        // /0.
        race.rider.leftHandPositionWeight = race.rider.rightHandPositionWeight = 1;
        race.rider.leftFootPositionWeight = race.rider.rightFootPositionWeight = 0.8f;
        race.rider.leftHandRotationWeight = race.rider.rightHandRotationWeight = 0.5f;
        return race;
    }

    static Transform Target(string name, float x, float y, float z)
    {
        // A root object at that world position, used as an IK target.
        Transform target = Make(name).transform;
        target.position = new Vector3(x, y, z);
        return target;
    }
}
