// The console host: it does Unity's part for the game in src/. It builds each scene's objects and the
// prefabs as the editor would, loads "Mainmenu", runs the frames and takes the player's typed commands,
// one a line: wait SECONDS, tap NAME, look.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        boot();
        run(Console.In);
    }

    /// <summary>
    /// Sets up a fresh game: it registers the prefabs, creates the sound manager and runs one
    /// frame. It can run again, as the tests do.
    /// </summary>
    public static void boot()
    {
        // Invariant culture makes wait's float parse and the printed positions use a dot for
        // decimals, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Clears the objects left by an earlier boot, the kept sound manager too.
        Engine.reset();
        // The engine calls build with the scene's name after it has dropped the old scene's
        // objects.
        Engine.build = build;

        var customer = make("Customer");
        var script = customer.AddComponent<CustomerScript>();
        script.anim = customer.AddComponent<Animator>();
        customer.AddComponent<Collider2D>();
        // The bubble sits at local (1, 3) with scale 0, hidden until CustomerScript.bubleBig
        // tweens it to full size.
        script.buble = make("Bubble", customer, 1, 3);
        script.buble.transform.localScale = new Vector3(0, 0);
        // Registering takes the prefab, and its Bubble child with it, out of the scene roots, so
        // it runs no frames and Find never matches it.
        Resources.add("Chara/Customer", customer);
        Resources.add("UI/Credits", make("Credits"));
        foreach (var topping in new[] { "Fruit", "Jelly" })
        {
            var prefab = make(topping);
            prefab.AddComponent<SpriteRenderer>();
            Resources.add("IceCream/Topping/" + topping, prefab);
        }

        // Its three sources must be set before the first frame calls its Awake, which plays the
        // music.
        var sound = make("Soundmanager").AddComponent<Soundmanager>();
        sound.music = make("MusicSource", sound.gameObject).AddComponent<AudioSource>();
        sound.sfx = make("SfxSource", sound.gameObject).AddComponent<AudioSource>();
        sound.sfxLoop = make("LoopSource", sound.gameObject).AddComponent<AudioSource>();
        SceneManager.LoadScene("Mainmenu");
        // In this frame the sound manager awakes and marks itself kept; at the frame's end
        // Mainmenu is built, and the menu's scripts awake on the next frame.
        Engine.frame();
    }

    public static void run(TextReader input)
    {
        for (var line = input.ReadLine(); line != null; line = input.ReadLine())
        {
            var words = line.Trim().Split(' ', 2);
            // A bare wait has one word, so words.Last() is wait itself, the parse fails and the
            // help line prints.
            if (words[0] == "wait" && float.TryParse(words.Last(), out var seconds))
            {
                // The frame count is rounded: wait 6 gives 6 / 0.02 = 300 frames, wait 0.02 gives
                // one, and a zero or negative time gives none.
                for (var frames = Math.Round(seconds / Time.deltaTime); frames > 0; frames--) Engine.frame();
            }
            else if (words[0] == "tap" && words.Length == 2)
            {
                tap(words[1]);
            }
            else if (words[0] == "look")
            {
                Engine.look();
            }
            else
            {
                Console.WriteLine("commands: wait SECONDS, tap NAME, look");
            }
        }
    }

    /// <summary>A button's handler, or OnMouseDown where a Collider2D is enabled; then one frame.</summary>
    static void tap(string name)
    {
        var g = GameObject.Find(name);
        var click = g?.GetComponent<Button>()?.onClick;
        // Refused when no active object has that name, when its x scale is 0 (as on a hidden Next
        // button), or when it has no Button and no enabled Collider2D.
        if (g == null || g.transform.localScale.x == 0 || click == null && g.GetComponent<Collider2D>()?.enabled != true)
        {
            Console.WriteLine("nothing to tap: " + name);
        }
        else if (click != null)
        {
            click();
        }
        else
        {
            // Every script on the object gets OnMouseDown by reflection; scripts without that
            // method are skipped.
            foreach (var script in g.components.OfType<MonoBehaviour>()) Engine.call(script, "OnMouseDown");
        }
        // The frame after a tap lets its effects land, so a scene load that the tap starts is
        // built before the next command.
        Engine.frame();
    }

    /// <summary>
    /// Each scene gets a canvas with the settings button and its Home, Music and Sound buttons, all
    /// stacked at (560, -100), and then its own objects.
    /// </summary>
    static void build(string scene)
    {
        var canvas = make("Canvas");
        var setting = make("Setting", canvas, 560, -100).AddComponent<SettingScript>();
        setting.isMainmennu = scene == "Mainmenu";
        setting.gameObject.AddComponent<Button>().onClick = setting.showSetting;
        setting.btnHome = button("Home", canvas, 560, -100, setting.goHome);
        setting.btnMusic = button("Music", canvas, 560, -100, setting.setMusic);
        setting.btnSound = button("Sound", canvas, 560, -100, setting.setSound);
        setting.musicIcon = setting.btnMusic.AddComponent<Image>();
        setting.soundIcon = setting.btnSound.AddComponent<Image>();

        if (scene == "Mainmenu")
        {
            var menu = make("Menu").AddComponent<Mainmenu>();
            menu.canvas = canvas;
            menu.title = make("Title", canvas, 0, -360);
            menu.btnPlay = button("Play", canvas, 0, 250, menu.playDown);
            menu.btnMore = button("More", canvas, -300, 125, menu.moreDown);
            menu.btnCredit = button("Credit", canvas, 300, 125, menu.creditDown);
        }
        else if (scene == "Loby")
        {
            var loby = make("Loby").AddComponent<LobyScript>();
            loby.charaContainer = make("Charas");
            loby.cherry = cherry(make("Cherry", null, 2, -4));
            loby.cashier = make("Cashier", null, 5, -3).AddComponent<Animator>();
        }
        else if (scene == "Shoping")
        {
            var shop = make("Shop").AddComponent<ShopScript>();
            shop.cherry = cherry(make("Cherry", null, -12, -2));
            shop.cherryEyes = make("Eyes", shop.cherry.gameObject).AddComponent<Animator>();
            shop.flyingFood = make("FlyingFood");
            shop.flyingFood.AddComponent<SpriteRenderer>();
            shop.flyingFood.SetActive(false);
            shop.foodArr = Enumerable.Range(1, 5).Select(i => make("Slot_" + i, null, i - 6, -3).AddComponent<SpriteRenderer>()).ToArray();
            for (int id = 1; id <= 15; id++)
            {
                // Fifteen foods in a 5 by 3 grid: x runs 1 to 5 across, and y is 2, 1 or 0 by row,
                // so Food_7 lands at (2, 1).
                var food = make("Food_" + id, null, (id - 1) % 5 + 1, 2 - (id - 1) / 5);
                food.AddComponent<Collider2D>();
                // A loaded sprite takes its file name, Food_N; with no file the sprite is null and
                // a warning prints.
                food.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Foods/Food_" + id);
                var pick = food.AddComponent<FoodScript>();
                pick.id = id;
                pick.shop = shop;
            }
            shop.btnNext = next(canvas, shop.nextDown);
        }
        else if (scene == "Kitchen")
        {
            var topping = make("Kitchen").AddComponent<ToppingScript>();
            var iceCream = make("IceCream");
            topping.cone = make("Cone", iceCream).AddComponent<SpriteRenderer>();
            topping.ice = make("Cream", iceCream, 0, 1).AddComponent<SpriteRenderer>();
            topping.caseCone = make("CaseCone", iceCream).AddComponent<SpriteRenderer>();
            // Topping is an empty holder at (0, 1); the tests count the placed toppings among its
            // children.
            topping.topping = make("Topping", iceCream, 0, 1);
            topping.sparkle = make("Sparkle", iceCream).AddComponent<Animator>();
            topping.sparkle.gameObject.SetActive(false);
            topping.barCase = bar("BarCase", canvas, "Case_", topping.setCase);
            topping.barSparkle = bar("BarSparkle", canvas, "Sparkle_", topping.setSparkle);
            topping.barFruit = bar("BarFruit", canvas, "Fruit_", topping.setFruit);
            topping.barJelly = bar("BarJelly", canvas, "Jelly_", topping.setJelly);
            // One Image per case item, in the bar's child order Case_1 to Case_4, so caseIcon[0]
            // belongs to Case_1.
            topping.caseIcon = topping.barCase.transform.children.Select(c => c.gameObject.AddComponent<Image>()).ToArray();
            topping.btnNext = next(canvas, topping.nextDown);
        }
    }

    static GameObject make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform);
        g.transform.localPosition = new Vector3(x, y);
        return g;
    }

    static GameObject button(string name, GameObject parent, float x, float y, Action click)
    {
        var g = make(name, parent, x, y);
        g.AddComponent<Button>().onClick = click;
        return g;
    }

    static CherryScript cherry(GameObject g)
    {
        var script = g.AddComponent<CherryScript>();
        script.anim = g.AddComponent<Animator>();
        return script;
    }

    /// <summary>Hidden at scale 0 until the scene shows it.</summary>
    static NextButton next(GameObject canvas, Action click)
    {
        var g = button("Next", canvas, 500, -300, click);
        // At scale 0 a tap on Next answers "nothing to tap" until NextButton.showButton tweens it
        // back to 1.
        g.transform.localScale = new Vector3(0, 0);
        return g.AddComponent<NextButton>();
    }

    /// <summary>A topping bar off screen with four items, each wired to its handler with its number.</summary>
    static GameObject bar(string name, GameObject canvas, string item, Action<int> pick)
    {
        var g = make(name, canvas, -200, -300);
        g.AddComponent<ScrollBar>();
        for (int id = 1; id <= 4; id++)
        {
            // A copy per pass: without it the lambdas would share the one loop variable and would
            // all pass 5 once the loop ends.
            int chosen = id;
            // Items stack down the bar at y 180, 60, -60 and -180.
            button(item + id, g, 0, 300 - 120 * id, () => pick(chosen));
        }
        return g;
    }
}
