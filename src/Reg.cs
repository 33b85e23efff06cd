using UnityEngine.SceneManagement;

/// <summary>
/// The game's shared state across scenes: the current order and the player's settings.
/// </summary>
public static class Reg
{
    public static bool takeOrder;
    public static bool isLike;
    public static bool musicMute;
    public static bool soundMute;

    public static int foodCount;
    public static int[] ingredients = new int[5];
    public static int curColors;
    public static int curCone = 1;
    public static int curCase;
    public static int curSparkle;

    // Five toppings each, as {id, x, y}.
    public static float[,] fruitArr = new float[5, 3];
    public static float[,] jellyArr = new float[5, 3];

    public static void resetData()
    {
        foodCount = 0;
        ingredients = new int[5];
        curCase = 0;
        curSparkle = 0;
        fruitArr = new float[5, 3];
        jellyArr = new float[5, 3];
    }

    public static void letsGo(string scene)
    {
        SceneManager.LoadScene(scene);
    }
}
