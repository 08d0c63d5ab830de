/*
 * Tests start-up: the XML config reader's lookups and refusals, the shipped settings, the
 * calibration scene's keys, and a full player process that must exit with code 0 soon after a quit
 * command.
 */
using System.Diagnostics;
using System.IO;
using UnityEngine;
using XMLConfigReader;
using Xunit;

public class StartTests
{
    [Fact]
    public void XmlConfigReadsGroupsAndConnectionsAndRefusesMissingPaths()
    {
        string file = Path.GetTempFileName();
        // The settings under Arm include a comment node. The speed is read as "Arm/speed", without
        // its config element in the path, and the camera as "Arm/left", by its name attribute.
        File.WriteAllText(file,
            "<Settings><Arm><!-- c --><config><speed>12</speed></config>" +
            "<camera name=\"left\"><in-port>/arm/in</in-port><src-port>/cam/out</src-port></camera></Arm></Settings>");
        var config = new XMLConfig(file);

        Assert.Equal("12", config.GetConfig("Arm/speed"));
        Assert.Equal("/arm/in", config.GetYarpConnectionPort("Arm/left", XMLConfig.YarpConnectionField.inPort));
        // An absent connection field comes back as an empty string, while a missing setting
        // throws.
        Assert.Equal("", config.GetYarpConnectionPort("Arm/left", XMLConfig.YarpConnectionField.outPort));
        Assert.Throws<XMLConfigException>(() => config.GetConfig("Arm/missing"));
        // Asking for the camera by its element name instead of its name attribute throws.
        Assert.Throws<XMLConfigException>(() => config.GetYarpConnection("Arm/camera"));
    }

    [Fact]
    public void ConfigurationManagerReadsTheShippedSettings()
    {
        ProjectFolder.Enter();
        ConfigurationManager.Load();
        Assert.Equal("DESKTOP", ConfigurationManager.currentConfig.getSetting("displayType"));
        // An unknown key gives null rather than an exception.
        Assert.Null(ConfigurationManager.currentConfig.getSetting("noSuchKey"));
    }

    [Fact]
    public void CalibrationSceneShowsTheCentreTargetOnKey5AndQuitsOnEscape()
    {
        var output = new StringWriter();
        var host = new Host(output, realTime: false);
        Scenes.Build("calibration");

        host.Run(new StringReader("key 5\nframes 1\n"));
        // The 100-pixel target at (910, 490) is centred on (960, 540), the middle of a 1920 by
        // 1080 screen.
        Assert.Contains("DrawTexture (910,490,100,100) [point]", Engine.GuiDraws);
        Assert.False(Engine.QuitRequested);

        host.Run(new StringReader("key Escape\nframes 5\n"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void PlayerProcessEndsPromptlyOnQuitInTheMainScene()
    {
        // Starts Player.exe from the test's own folder under mono, with "main" as the scene and
        // the project folder as the working directory.
        var start = new ProcessStartInfo("mono", "\"" + Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Player.exe") + "\" main")
        {
            WorkingDirectory = ProjectFolder.Path, UseShellExecute = false,
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
        };
        using (Process player = Process.Start(start))
        {
            // Reading both outputs asynchronously keeps the player from blocking on a full pipe.
            player.BeginOutputReadLine();
            player.BeginErrorReadLine();
            player.StandardInput.Write("frames 2\nquit\n");
            // Closing standard input ends the player's command stream after "quit".
            player.StandardInput.Close();
            bool ended = player.WaitForExit(15000);
            // A player that has not ended within 15 seconds is killed, so no process outlives the
            // test.
            if (!ended) player.Kill();
            Assert.True(ended);
            Assert.Equal(0, player.ExitCode);
        }
    }
}
