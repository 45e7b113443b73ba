/*
 * Runs the built USBStarter.exe under mono against a virtual X display and checks which folder it
 * starts KeyDepot.exe from. Each test fills its own temporary folder with subfolders holding
 * script files named KeyDepot.exe and reads back the marker file a started script writes.
 * StartedIn waits for the starter to exit and then up to five seconds for the marker. The
 * not-found test instead looks for the message box with xdotool.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

// One Xvfb display for the class; each test runs `mono USBStarter.exe` in its own temporary folder.
public sealed class XvfbDisplay : IDisposable
{
    private readonly Process _xvfb;
    public string Display { get; }

    public XvfbDisplay()
    {
        // With -displayfd 1, Xvfb picks a free display and writes its number to stdout, read as
        // the first line below; "1" becomes ":1".
        _xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -screen 0 800x600x24") { RedirectStandardOutput = true, RedirectStandardError = true });
        _xvfb.ErrorDataReceived += (s, e) => { };
        _xvfb.BeginErrorReadLine();
        Display = ":" + _xvfb.StandardOutput.ReadLine();
    }

    public void Dispose() { _xvfb.Kill(); _xvfb.Dispose(); }
}

public class USBStarterTests : IClassFixture<XvfbDisplay>, IDisposable
{
    private readonly XvfbDisplay _x;
    /// <summary>
    /// xUnit makes a new instance for each test, so this initializer gives every test a fresh
    /// folder, which Dispose deletes.
    /// </summary>
    private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "usbstarter-" + Guid.NewGuid().ToString("N"))).FullName;
    private string Marker => Path.Combine(_dir, "started");

    public USBStarterTests(XvfbDisplay x) { _x = x; }

    public void Dispose() => Directory.Delete(_dir, true);

    // A fake KeyDepot.exe: a shell script that records the working directory it was started in.
    private void FakeKeyDepot(string folder)
    {
        string exe = Path.Combine(Directory.CreateDirectory(Path.Combine(_dir, folder)).FullName, "KeyDepot.exe");
        // The script writes pwd into the marker, so the marker's content names the working
        // directory the starter gave it.
        File.WriteAllText(exe, "#!/bin/sh\npwd > '" + Marker + "'\n");
        // The owner needs execute permission for the shell script to run as a program.
        File.SetUnixFileMode(exe, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
    }

    private static string UsbStarterExe()
    {
        var bin = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
        var root = bin;
        while (!File.Exists(Path.Combine(root.FullName, "Security.slnx"))) root = root.Parent;
        // bin.Parent.Name is the test build's configuration, and the starter is taken from that
        // configuration's net48 output.
        return Path.Combine(root.FullName, "003_USBStarter", "bin", bin.Parent.Name, "net48", "USBStarter.exe");
    }

    private Process Run(string program, string args)
    {
        var info = new ProcessStartInfo(program, args) { WorkingDirectory = _dir, RedirectStandardOutput = true, RedirectStandardError = true };
        // DISPLAY points both mono and xdotool at the Xvfb server of this class.
        info.Environment["DISPLAY"] = _x.Display;
        return Process.Start(info);
    }

    private string StartedIn()
    {
        using (var starter = Run("mono", UsbStarterExe()))
            Assert.True(starter.WaitForExit(30000), "USBStarter did not exit");
        // Polls up to 50 times at 100 ms, because the started script may finish after the starter
        // exits; null means nothing was started.
        for (int i = 0; i < 50 && !File.Exists(Marker); i++) Thread.Sleep(100);
        return File.Exists(Marker) ? File.ReadAllText(Marker).Trim() : null;
    }

    [Fact]
    public void KeyDepotFolder_IsStartedThereFirst()
    {
        // Folder "A" also holds a KeyDepot.exe, yet the folder named KeyDepot must win.
        FakeKeyDepot("A");
        FakeKeyDepot("KeyDepot");
        Assert.Equal(Path.Combine(_dir, "KeyDepot"), StartedIn());
    }

    [Fact]
    public void WithoutKeyDepotFolder_SubfolderHoldingItIsStarted()
    {
        Directory.CreateDirectory(Path.Combine(_dir, "Empty"));
        // "Empty" has no KeyDepot.exe, so the search has to reach Portable.
        FakeKeyDepot("Portable");
        Assert.Equal(Path.Combine(_dir, "Portable"), StartedIn());
    }

    [Fact]
    public void NotFound_ShowsMessageAndStartsNothing()
    {
        Directory.CreateDirectory(Path.Combine(_dir, "Empty"));
        using var starter = Run("mono", UsbStarterExe());
        try
        {
            // The message box's OK button is a visible window; the program waits on it.
            using (var search = Run("xdotool", "search --sync --onlyvisible --name ^OK$"))
                Assert.True(search.WaitForExit(30000), "no message box appeared");
            // The starter still running shows it waits on the box, and no marker shows nothing was
            // started.
            Assert.False(starter.HasExited);
            Assert.False(File.Exists(Marker));
        }
        finally
        {
            // The test never presses OK, so Kill(true) ends the starter and its message box.
            starter.Kill(true);
        }
    }
}
