namespace Sydano.Hardware.IOBoard.GUI
{
    public static class AppConstants
    {
        // Settings file beside the program
        public const string SettingsFile = "AppConfig.xml";

        // Folders under the working folder: lib/tools holds the programmer tool, lib/firmware the .bin files
        public const string LibFolder = "lib";
        public const string ToolsFolder = "tools";
        public const string FirmwareFolder = "firmware";
    }
}
