// Stand-in for the GOG Galaxy SDK's start-up: the Galaxy library counts as loaded.
public static class GOGManager
{
    public static bool Initialized
    {
        get { return true; }
    }
}
