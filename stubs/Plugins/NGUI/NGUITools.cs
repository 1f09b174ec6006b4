// Stand-in of the UI kit's NGUITools helpers the scripts call.
public static class NGUITools
{
    // Both ends included.
    public static int RandomRange(int min, int max)
    {
        return min >= max ? min : UnityEngine.Random.Range(min, max + 1);
    }
}
