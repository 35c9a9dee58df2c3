/*
 * Serializable data shapes for a launcher configuration: a list of app entries whose fields match
 * the settings on Button.
 */
using System;

[Serializable]
public class AppConfig
{
    public int buttonId;
    public string title;
    public string exp;
    public string exePath;
    public string htmlPath;
    public string batPath;
    public string appPath;
    public string readmePath;
    public string videoFileName;
    public int launchType; // 1=App, 2=Exe, 3=Bat, 4=Html
}

[Serializable]
public class LauncherConfig
{
    public AppConfig[] apps;
}
