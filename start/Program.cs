// The start: does the Unity player's part. Filled in as the engine stand-in comes in.
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
