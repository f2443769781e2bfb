// The host's part, which Unity would do: builds the game's two scenes in code, as the engine would
// load them, and plays a player's input typed on standard input, one command a line (see README).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the host's whole run: scene builders, command parsing and the helpers that create and wire
/// objects. It keeps no state of its own; all state lives in the engine's static classes.
/// </summary>
public static class Program
{
    /// <summary>
    /// Run takes any TextReader, so commands can come from a string or a file as well as standard
    /// input.
    /// </summary>
    public static void Main() => Run(Console.In);

    // A new start of the game: nothing is saved and nothing is held down.
    public static void Run(TextReader input)
    {
        // Static engine state outlives a run, so it is reset first; otherwise saved prefs, held
        // keys, gyro rate, a pending quit or the level-selection flag from an earlier run would
        // carry into this one.
        PlayerPrefs.ints.Clear();
        Input.held.Clear();
        Input.gyro.rotationRateUnbiased = Vector3.zero;
        AudioListener.pause = Engine.quit = Game_Manager.levelSelectionbool = false;
        // The order of the list is the scene index: Menu is 0 and Level is 1, matching
        // LoadScene(0) here and in Game_Manager.BackToLevelSelection.
        SceneManager.scenes.Clear();
        SceneManager.scenes.Add(Menu);
        SceneManager.scenes.Add(Level);
        SceneManager.LoadScene(0);
        // Reading stops at end of input or as soon as Application.Quit sets Engine.quit, even
        // mid-wait.
        for (string line; !Engine.quit && (line = input.ReadLine()) != null;)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped.
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            try
            {
                if (!Command(w)) Console.WriteLine("unknown command or name: " + line);
            }
            catch (Exception e) when (e is IndexOutOfRangeException or FormatException)
            {
                // A command missing a word throws IndexOutOfRangeException and a bad number throws
                // FormatException; both are reported here, while any other exception is not
                // caught.
                Console.WriteLine("incomplete command: " + line);
            }
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Returns false for an unknown command word or when a named script method, object, flag or key
    /// is not found, which makes Run print "unknown command or name".
    /// </summary>
    static bool Command(string[] w)
    {
        switch (w[0])
        {
            case "pref":
                PlayerPrefs.SetInt(w[1], int.Parse(w[2]));
                return true;
            case "wait":
                // Runs round(seconds / 0.02) steps: "wait 1.1" is 55 frames.
                Engine.Run(Number(w[1]));
                return true;
            case "click":
                // Searches every object, active or not, and takes the first script whose type has
                // a public method of that name.
                var script = Engine.Objects.SelectMany(o => o.components).OfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(w[1]) != null);
                if (script == null) return false;
                var parameters = script.GetType().GetMethod(w[1]).GetParameters();
                // Every parameter gets the same third word, parsed as an int for int parameters
                // and passed as text otherwise; a method without parameters ignores it.
                Engine.Send(script, w[1], parameters.Select(p => p.ParameterType == typeof(int) ? (object)int.Parse(w[2]) : w[2]).ToArray());
                return true;
            // Matches only public bool fields of Game_Manager while its instance exists and is not
            // destroyed; anything but "on" clears the flag.
            case "hold" when typeof(Game_Manager).GetField(w[1])?.FieldType == typeof(bool) && Game_Manager.instance:
                typeof(Game_Manager).GetField(w[1]).SetValue(Game_Manager.instance, w[2] == "on");
                return true;
            // An unparsable key name fails the guard and falls through to return false.
            case "key" when Enum.TryParse(w[1], out KeyCode key):
                if (w[2] == "on") Input.held.Add(key); else Input.held.Remove(key);
                return true;
            case "gyro":
                Input.gyro.rotationRateUnbiased = new Vector3(Number(w[1]), Number(w[2]), Number(w[3]));
                return true;
            case "show":
                // Finds objects by exact name, including inactive ones; prefabs taken out by
                // Engine.Prefab are not listed.
                var o = Engine.Objects.FirstOrDefault(g => g.name == w[1]);
                if (o == null) return false;
                // Each recognised component appends its part; other components add nothing, e.g.
                // "Altitudetxt: active, position ..., text \"19\" black".
                Console.WriteLine($"{o.name}: {(o.activeSelf ? "active" : "inactive")}, position {o.transform.position}, rotation {o.transform.eulerAngles}"
                    + string.Concat(o.components.Select(c => c switch
                    {
                        Text t => $", text \"{t.text}\" {t.color}",
                        Image i => $", image {i.sprite?.name ?? "none"} fill {i.fillAmount:0.00}",
                        Button b => $", interactable {b.interactable}",
                        Animator a => ", animator" + string.Concat(a.parameters.Select(p => $" {p.Key}={p.Value}")),
                        AudioSource s => $", sound {(s.enabled ? "enabled" : "disabled")} {(s.isPlaying ? "playing" : "stopped")}",
                        Rigidbody r => $", velocity {r.velocity}",
                        _ => ""
                    })));
                return true;
        }
        return false;
    }

    static GameObject Make(string name, bool active = true)
    {
        var g = new GameObject(name);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// A new object holding one component of type T; the method group fits Wire's factory, as in
    /// Wire(m, Make&lt;Text&gt;, ...).
    /// </summary>
    static T Make<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    static GameObject Place(GameObject g, float x, float y, float z, string tag = "Untagged")
    {
        g.transform.position = new Vector3(x, y, z);
        g.tag = tag;
        return g;
    }

    // Sets each named field of the script to a new object of that name, as the inspector would.
    static void Wire(Component script, Func<string, object> make, params string[] fields)
    {
        // Uses public instance fields only; a misspelled name makes GetField return null and
        // throws.
        foreach (var f in fields) script.GetType().GetField(f).SetValue(script, make(f));
    }

    // Scene 0: the main menu, its panels, the model shop and level selection.
    static void Menu()
    {
        var m = Make<Main_Menu>("Menu");
        Wire(m, n => Make(n), "MainMenuPanel", "Buybtn", "Levels", "next", "Prev", "priceimg");
        // These panels and the select button start hidden.
        Wire(m, n => Make(n, false), "ShopPanel", "LevelselectionPanel", "QuitPanel", "SettingPanel", "BuyPanel", "LoadingPanel", "Selectbtn");
        Wire(m, n => Make<Button>(n).gameObject, "SoundButton", "TiltButton", "TouchButton");
        Wire(m, Make<Text>, "TotalCash", "PriceText");
        Wire(m, Make<AudioSource>, "menuMusic", "buttonSound", "heliSound");
        // Only SoundButton gets an Image, the one holder for the two Sound sprites set below.
        m.SoundButton.AddComponent<Image>();
        m.Sound = new[] { new Sprite { name = "SoundOff" }, new Sprite { name = "SoundOn" } };
        m.HeliModels = Enumerable.Range(0, 4).Select(i => Make("Heli" + i, false)).ToArray();
        for (int i = 1; i <= 5; i++)
        {
            // Five level buttons, all locked, parented under Levels.
            var level = Make<Button>("Level" + i);
            level.interactable = false;
            level.transform.parent = m.Levels.transform;
        }
        m.Reward = new[] { 500, 1000, 1500, 2000, 2500 };
        // Disabled, so AudioSource.Play leaves isPlaying false for this sound.
        m.heliSound.enabled = false;
        var shopHeli = Make<Animator>("ShopHeli");
        // ModelSwitching gets OnStateExit one frame after any trigger on this animator, such as
        // HeliAnimation's "Out".
        shopHeli.behaviours.Add(new ModelSwitching { anim = "Gone" });
        shopHeli.gameObject.AddComponent<HeliAnimation>();
    }

    // Scene 1: a level. The player starts 19 above the ground, facing the enemy 30 ahead; the
    // tunnel lies to its left (isright), the StopFire zone to its right (isleft).
    static void Level()
    {
        var gm = Make<Game_Manager>("GameManager");
        Wire(gm, n => Make(n), "GamePlaypanel", "tunnelahead");
        Wire(gm, Make<Text>, "Altitudetxt", "direction");
        gm.LevelFailedpanel = Make("LevelFailedpanel", false);
        gm.tunnelahead.AddComponent<Animator>();
        Make("FireButton").transform.parent = gm.GamePlaypanel.transform;
        gm.Altitudetxt.transform.parent = Make<Animator>("AltitudeMeter").transform;
        Make<Button>("BackButton").transform.parent = gm.LevelFailedpanel.transform;

        // Centre at y 20 with a 2-unit box: its bottom is at 19, and the ground's top is at 0, so
        // it starts 19 above the ground.
        var player = Place(Make("Player"), 0, 20, 0, "Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>().size = new Vector3(2, 2, 2);
        var pc = player.AddComponent<Player_Controller>();
        Wire(pc, Make<AudioSource>, "Fire", "Blast");
        Wire(pc, Make<Camera>, "FlyCam", "CockpitCam");
        Wire(pc, n => Engine.Prefab(Make(n)), "shotParticle", "boomParticle");
        pc.firerate = 0.5f;
        pc.shot = Projectile("Shot", 1000);
        // Shots spawn at the player's own position.
        pc.shotspawn = player.transform;
        pc.playerHealthSlider = Make<Image>("Health");
        Make<Image>("HealthFill").transform.parent = pc.playerHealthSlider.transform;

        // A 1-unit-thick slab centred at -0.5 spans y -1 to 0.
        Place(Make("Ground"), 0, -0.5f, 0).AddComponent<Collider>().size = new Vector3(200, 1, 200);
        // Solid box spanning x -10 to -6; the player's box reaches it when the player's centre is
        // at x -5, and the contact sends OnCollisionEnter.
        Place(Make("Tunnel"), -8, 20, 0, "Tunnel").AddComponent<Collider>().size = new Vector3(4, 4, 4);
        var stopFire = Place(Make("StopFireZone"), 8, 20, 0, "StopFire").AddComponent<Collider>();
        stopFire.size = new Vector3(4, 4, 4);
        // As a trigger, overlap sends OnTriggerEnter instead of a collision.
        stopFire.isTrigger = true;

        var enemy = Place(Make("Enemy"), 0, 20, 30, "Enemy");
        // Nothing here adds WeaponController; the next line finds it only because AddComponent
        // first adds the types named by AILook's RequireComponent attributes.
        enemy.AddComponent<AILook>().TargetTag = new[] { "Player", "Target" };
        enemy.GetComponent<WeaponController>().WeaponLists = new[] { Projectile("Bullet", -1000) };
        // Target stands 40 from the enemy, Player 30.
        Place(Make<BasicController>("Target").gameObject, 40, 20, 30, "Target");
        Place(Make<SearchLight>("SearchLight").gameObject, 0, 30, 0);
        var debris = Make<AddForce>("Debris");
        debris.gameObject.AddComponent<Rigidbody>();
        debris.Force = debris.TurqueForce = new Vector3(10, 10, 10);
        debris.RandomForce = debris.RandomTurque = true;
        Make<BattleCenter>("BattleCenter");
    }

    // A prefab flown by AddForce along z, tagged with its name.
    static GameObject Projectile(string name, float force)
    {
        // Taken out of the scene before its components are added, so it never runs until
        // Instantiate copies it.
        var g = Engine.Prefab(Make(name));
        g.tag = name;
        g.AddComponent<Rigidbody>();
        g.AddComponent<Collider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        g.AddComponent<AddForce>().Force = new Vector3(0, 0, force);
        return g;
    }
}
