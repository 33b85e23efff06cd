/*
 * Plays the game through Program.boot and Program.run with Console output captured, then checks
 * the printed lines, positions, scales, sprite names and Reg's static fields. Game state is static
 * (Reg, the engine's object tree, Console.Out), so parallel runs are off, the constructor clears
 * the two mute flags that boot leaves as they were, and a run with boot false continues the
 * previous run's game instead of starting over.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays through the host as a player does: typed commands in, what it printed out.</summary>
public class GameTests
{
    /// <summary>
    /// Play opens the lobby, six seconds let the customer walk in and show the bubble, and tapping
    /// the customer loads the shop.
    /// </summary>
    const string toShop = "tap Play\nwait 6\ntap Customer\n";
    /// <summary>
    /// Waits four seconds before picking, since a pick made right away is dropped (see
    /// shopTakesFivePicksOneAtATime), then taps Next and gives the kitchen a second to settle.
    /// </summary>
    static readonly string toKitchen = toShop + "wait 4\n" + picks(7, 8, 9, 1, 2) + "tap Next\nwait 1\n";

    public GameTests()
    {
        Reg.musicMute = Reg.soundMute = false;
    }

    /// <summary>
    /// The output holds only what this call prints; with boot false, the objects and Reg values
    /// from earlier runs stay in play.
    /// </summary>
    static string run(string commands, bool boot = true)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        if (boot) Program.boot();
        Program.run(new StringReader(commands));
        return output.ToString();
    }

    /// <summary>
    /// A second after each tap lets one pick finish, since a tap made during a pick is dropped.
    /// </summary>
    static string picks(params int[] ids) => string.Concat(ids.Select(id => $"tap Food_{id}\nwait 1\n"));

    static Transform find(string name) => GameObject.Find(name).transform;

    static float[] ys(params string[] names) => names.Select(n => (float)Math.Round(find(n).localPosition.y)).ToArray();

    static string sprite(string name) => (GameObject.Find(name).GetComponent<SpriteRenderer>()?.sprite ?? GameObject.Find(name).GetComponent<Image>().sprite).name;

    [Fact]
    public void menuSlidesInThenTitleSwingsAndPlayPulses()
    {
        run("wait 3");
        Assert.Equal(new[] { -360f, 250f, 125f, 125f }, ys("Title", "Play", "More", "Credit"));
        // Runs 100 single frames, two seconds in all, and records the title's z rotation and the
        // Play button's x scale after each one.
        var turns = Enumerable.Range(0, 100).Select(_ => { run("wait 0.02", false); return (find("Title").localEulerAngles.z, find("Play").localScale.x); }).ToList();
        // The title must swing between -15 and 15 degrees, and Play must pulse between scale 1.4
        // and 1.5.
        Assert.Equal(-15, turns.Min(t => t.z), 0);
        Assert.Equal(15, turns.Max(t => t.z), 0);
        Assert.Equal(1.4, turns.Min(t => t.x), 2);
        Assert.Equal(1.5, turns.Max(t => t.x), 2);
    }

    [Fact]
    public void playOpensTheLobbyForANewCustomer()
    {
        Reg.takeOrder = true;
        Assert.Contains("scene Loby", run("tap Play"));
        Assert.False(Reg.takeOrder);
    }

    [Fact]
    public void moreSoundsTheButton()
    {
        Assert.Contains("SfxSource sounds sfx_button", run("tap More"));
    }

    [Fact]
    public void eachCreditPressAddsAPanelToTheCanvas()
    {
        run("tap Credit\ntap Credit");
        var credits = find("Canvas").children.Where(c => c.gameObject.name == "Credits").ToList();
        Assert.Equal(2, credits.Count);
        Assert.All(credits, c => Assert.Equal("(0, 0) (1, 1)", $"{c.localPosition} {c.localScale}"));
    }

    [Fact]
    public void settingsOpenWithIconsFromRegAndClose()
    {
        Reg.musicMute = true;
        run("tap Setting\nwait 1");
        // In the menu, Home stays at -100 while Music and Sound drop to -260 and -420; in the
        // lobby, Home drops too, to -580.
        Assert.Equal(new[] { -260f, -420f, -100f }, ys("Music", "Sound", "Home"));
        Assert.Equal("musicOff soundOn", sprite("Music") + " " + sprite("Sound"));
        run("tap Setting\nwait 1", false);
        Assert.Equal(new[] { -100f, -100f, -100f }, ys("Music", "Sound", "Home"));
        run("tap Play\ntap Setting\nwait 1", false);
        Assert.Equal(new[] { -260f, -420f, -580f }, ys("Music", "Sound", "Home"));
    }

    [Fact]
    public void musicTogglesOffAndBackOn()
    {
        run("tap Music");
        Assert.True(Reg.musicMute);
        Assert.Equal("musicOff", sprite("Music"));
        Assert.True(GameObject.Find("MusicSource").GetComponent<AudioSource>().mute);
        run("tap Music", false);
        Assert.False(Reg.musicMute);
        Assert.Equal("musicOn", sprite("Music"));
        Assert.False(GameObject.Find("MusicSource").GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void soundTogglesOffAndBackOn()
    {
        run("tap Sound");
        Assert.True(Reg.soundMute);
        Assert.Equal("soundOff", sprite("Sound"));
        Assert.DoesNotContain("sounds", run("tap More", false));
        run("tap Sound", false);
        Assert.False(Reg.soundMute);
        Assert.Equal("soundOn", sprite("Sound"));
        Assert.Contains("sounds sfx_button", run("tap More", false));
    }

    [Fact]
    public void homeStopsTheLoopAndGoesToTheMenu()
    {
        run("tap Play");
        var loop = GameObject.Find("LoopSource").GetComponent<AudioSource>();
        loop.Play();
        Assert.Contains("scene Mainmenu", run("tap Home", false));
        Assert.False(loop.isPlaying);
    }

    [Fact]
    public void newCustomerWalksInSaysHiAndShowsTheOrder()
    {
        var output = run("tap Play\nwait 6");
        // Over six seconds: the walk, the greeting, then both say bye; the customer stops at x -2
        // with the bubble at full size.
        Assert.Contains("Customer plays Walk\nSfxSource sounds Hi\nCherry plays Bye\nCustomer plays Bye", output);
        Assert.Equal(-2, find("Customer").localPosition.x, 2);
        Assert.Equal(1, find("Bubble").localScale.x, 2);
    }

    [Fact]
    public void tappingTheCustomerTakesTheOrder()
    {
        run("tap Play\nwait 6");
        Reg.foodCount = 3;
        Reg.fruitArr[0, 0] = 2;
        Assert.Contains("scene Shoping", run("tap Customer", false));
        Assert.True(Reg.takeOrder);
        Assert.Equal(0, Reg.foodCount + Reg.fruitArr[0, 0]);
    }

    [Fact]
    public void shopTakesFivePicksOneAtATime()
    {
        // Food_2, tapped before the four-second wait, and Food_9, tapped straight after Food_1,
        // are both dropped, leaving 1, 3, 4, 5, 14.
        var output = run(toShop + "tap Food_2\nwait 4\ntap Food_1\ntap Food_9\nwait 1\n" + picks(3, 4, 5, 14));
        Assert.Equal(new[] { 1, 3, 4, 5, 14 }, Reg.ingredients);
        Assert.Equal(new[] { "Food_1", "Food_3", "Food_4", "Food_5", "Food_14" }, Enumerable.Range(1, 5).Select(i => sprite("Slot_" + i)));
        Assert.Contains("Cherry plays Happy\nSfxSource sounds Yeay", output);
        Assert.Contains("Cherry plays Angry\nEyes plays Angry\nSfxSource sounds Bwek", output);
        Assert.Equal(2, Reg.curColors);
        Assert.True(Reg.isLike);
        Assert.EndsWith("Cherry plays Walk\n", output);
        Assert.Equal(1, find("Next").localScale.x, 2);
    }

    [Fact]
    public void threeDislikedIngredientsMeanDislike()
    {
        // These picks must give the opposite of the previous test: isLike false and curColors 1,
        // instead of true and 2.
        run(toShop + "wait 4\n" + picks(3, 4, 7, 1, 2));
        Assert.False(Reg.isLike);
        Assert.Equal(1, Reg.curColors);
    }

    [Fact]
    public void shopNextShowsAfterFivePicksAndGoesToTheKitchen()
    {
        // Next stays at scale 0 until the fifth pick, so the first tap is refused; the last tap
        // builds the kitchen in its one frame, which ends the output.
        var output = run(toShop + "wait 4\ntap Next\n" + picks(1, 2, 3, 4, 5) + "tap Next");
        Assert.Contains("nothing to tap: Next", output);
        Assert.EndsWith("scene Kitchen\n", output);
    }

    [Fact]
    public void kitchenToppingsThenBackToTheLobby()
    {
        run(toKitchen);
        Assert.Equal("Cone_1 Cream_3 Case1_4", $"{sprite("Cone")} {sprite("Cream")} {sprite("Case_4")}");
        Assert.Equal(0, find("BarCase").localPosition.x, 1);
        run("tap Case_2\nwait 1", false);
        Assert.Equal("Case1_2", sprite("CaseCone"));
        Assert.Equal(2, Reg.curCase);
        Assert.Equal(1, find("Next").localScale.x, 2);
        // Next walks the bars in order (case, sparkle, fruit, jelly), and each choice is tapped
        // with no wait after it.
        Assert.Contains("Sparkle plays on_3", run("tap Next\nwait 1\ntap Sparkle_3\ntap Next\nwait 1\ntap Fruit_2\ntap Fruit_4\ntap Next\nwait 1\ntap Jelly_1", false));
        Assert.Equal(-200, find("BarCase").localPosition.x, 1);
        // The second fruit sits at a random spot within x -1.3 to 1.3 and y 0 to 2.5, and row 1 of
        // fruitArr holds its id 4 and that spot.
        var fruit = find("Topping").children[1].localPosition;
        Assert.Equal(new[] { 4, fruit.x, fruit.y }, new[] { Reg.fruitArr[1, 0], Reg.fruitArr[1, 1], Reg.fruitArr[1, 2] });
        Assert.InRange(fruit.x, -1.3f, 1.3f);
        Assert.InRange(fruit.y, 0f, 2.5f);
        Assert.Equal(1, Reg.jellyArr[0, 0]);
        Assert.Contains("scene Loby", run("tap Next\nwait 1", false));
    }

    [Fact]
    public void fifthFruitIsTheLastAndMovesOn()
    {
        // Six taps of Fruit_1 against five rows: only five fruits are placed, then the fruit bar
        // slides out and the jelly bar slides in.
        run(toKitchen + "tap Case_1\ntap Next\nwait 1\ntap Sparkle_1\ntap Next\nwait 1\n" + string.Concat(Enumerable.Repeat("tap Fruit_1\n", 6)) + "wait 1");
        Assert.Equal(5, find("Topping").children.Count);
        Assert.Equal(-200, find("BarFruit").localPosition.x, 1);
        Assert.Equal(0, find("BarJelly").localPosition.x, 1);
    }

    [Theory]
    [InlineData(true, "Like", "Yeay")]
    [InlineData(false, "Dislike", "Bwek")]
    public void returningCustomerReactsPaysAndLeaves(bool like, string state, string voice)
    {
        run("tap Play");
        Reg.takeOrder = true;
        Reg.isLike = like;
        SceneManager.LoadScene("Loby");
        var output = run("wait 3.5", false);
        Assert.Contains($"Customer plays {state}\nSfxSource sounds {voice}\nSfxSource sounds sfx_cashier\nCashier plays on\nSfxSource sounds Bye\nCherry plays Bye\n", output);
        Assert.InRange(find("Customer").localPosition.x, -1.9f, 12);
        // The leaving customer can't be tapped; two seconds later the output ends with Customer
        // plays Walk at x between -12 and -3, and takeOrder is false.
        Assert.Contains("nothing to tap: Customer", run("tap Customer", false));
        Assert.EndsWith("Customer plays Walk\n", run("wait 2", false));
        Assert.False(Reg.takeOrder);
        Assert.InRange(find("Customer").localPosition.x, -12, -3);
    }
}
