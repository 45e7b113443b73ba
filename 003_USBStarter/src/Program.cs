/*
 * Starts KeyDepot.exe from a KeyDepot folder under the current directory, or else from the first
 * immediate subfolder that holds it, and shows a message when neither is found.
 */
using System.Diagnostics;
using System.IO;

namespace USBStarter {
  internal class Program {
    private static void Main(string[] args) {
      var startingDir = Directory.GetCurrentDirectory();
      var keyDepotDir = Path.Combine(startingDir, "KeyDepot");
      var keyDepotExe = "KeyDepot.exe";

      // If the KeyDepot folder exists without the exe, the subfolder search is skipped.
      if (Directory.Exists(keyDepotDir)) {
        if (File.Exists(Path.Combine(keyDepotDir, keyDepotExe))) {
          var info = new ProcessStartInfo {
            UseShellExecute = false,
            FileName = Path.Combine(keyDepotDir, keyDepotExe),
            WorkingDirectory = keyDepotDir
          };
          Process.Start(info);
          return;
        }
      } else {
        // Searches one level deep only, and the first match returned wins.
        var dirs = Directory.GetDirectories(startingDir);
        foreach (var item in dirs) {
          if (File.Exists(Path.Combine(item, keyDepotExe))) {
            var info = new ProcessStartInfo {
              UseShellExecute = false,
              FileName = Path.Combine(item, keyDepotExe),
              WorkingDirectory = item
            };
            Process.Start(info);
            return;
          }
        }
      }

      // Reached only when no launch happened.
      System.Windows.Forms.MessageBox.Show("KeyDepot.exe not found.");
    }
  }
}
