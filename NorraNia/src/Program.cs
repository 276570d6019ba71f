using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
namespace NorraNia
{
    static class Program
    {
        // 應用程式的主要進入點。
        [STAThread]
        static void Main(string[] args)
        {
         
            String[] Arguments = Environment.GetCommandLineArgs();
            String ArgumentList = String.Join(" ", Arguments);
                        
         
            string EnvFolder = Environment.GetEnvironmentVariable("ProgramFiles");
            String[] subDirectories = Directory.GetDirectories(EnvFolder, "Windows Media Player*");

            string playerPath = "";
          
            ProcessStartInfo start = new ProcessStartInfo();

            try
            {
                foreach (var subDirectory in subDirectories)
                {
                    // A folder that cannot be read is skipped, and the search goes on with the
                    // next one.
                    try
                    {
                        //在wmplayer.exe資料夾裡搜尋有沒有檔名叫做wmplayer的exe
                        string[] files = Directory.GetFiles(subDirectory ,"wmplayer*.exe");
                        foreach (var file in files)
                        {
                            // Each match overwrites the previous one, so the last wmplayer*.exe
                            // found in the last searched folder is the one launched. If nothing
                            // matches, playerPath stays empty and the message box is shown.
                            playerPath = file;
                        }
                    }
                  catch 
                  {
                  }
                }
            }
           catch 
           {
           }

            if (File.Exists(playerPath))
            {
                //判斷64位元
                string ProgramFiles = Environment.GetEnvironmentVariable("ProgramFiles");
                // The movie path follows the ProgramFiles value, on whichever drive it is. If that
                // value ends in neither folder name, nothing is started and no message appears.
                if (ProgramFiles.EndsWith(":\\Program Files (x86)"))
                {
                    start.FileName = playerPath;
                    // The movie path is quoted because it contains spaces. /fullscreen is passed
                    // after it as a separate argument.
                    start.Arguments = "\"" + ProgramFiles + @"\BRIVERIA\BRIVERIA Product Demo Movie\BRIVERIA.mp4" + "\"" + " /fullscreen";
                    Process.Start(start);    
                }


                //判斷32位元
                if (ProgramFiles.EndsWith(":\\Program Files"))
                {
                    start.FileName = playerPath;
                    start.Arguments = "\"" + ProgramFiles + @"\BRIVERIA\BRIVERIA Product Demo Movie\BRIVERIA.mp4"+"\"" + " /fullscreen";
                    Process.Start(start);

                }

        

            }
            else
            {
                MessageBox.Show("Can not play the BRIVERIA Product Demo Movie,Please Install Windows Media Player !"
                      ,"BRIVERIA Product Demo Movie"
                      , MessageBoxButtons.OK
                      , MessageBoxIcon.Asterisk);
            }

        }
    }
}
