public static class Constants
{
    // The app id that the store's rate link opens.
    public const string PACKAGE_NAME = "com.example.carquests";
}
