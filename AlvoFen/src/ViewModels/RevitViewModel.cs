using Caliburn.Micro;
using System.ComponentModel.Composition;
using System.Net.Http;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using System.Runtime.Serialization;
using System;
using System.IO;
using System.Diagnostics;
using CalcSilence.Enums;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using AlvoFen.Events;

namespace AlvoFen.ViewModels
{
    /// <summary>
    /// Only the download flag is a data member. With EmitDefaultValue off, a false flag is left out
    /// when serialized.
    /// </summary>
    [DataContract]
    public class RevitViewModel : PropertyChangedBase, IShell, IHandle<SilencerModelChanged>
    {
        // Flags
        [DataMember(EmitDefaultValue = false)]
        public bool RevitDownloadOptionEnabled 
        { 
            get { return revitDownloadOptionEnabled; } 
            set 
            { 
                revitDownloadOptionEnabled = value;
                NotifyOfPropertyChange(() => RevitDownloadOptionEnabled);
            }
        }
        /// <summary>
        /// Starts enabled until the first SilencerModelChanged says otherwise.
        /// </summary>
        private bool revitDownloadOptionEnabled = true;

        private readonly IEventAggregator events;

        // Selected silencer model name
        private string silencerModelName;

        [ImportingConstructor]
        public RevitViewModel(IEventAggregator events)
        {
            this.events = events;
            events.SubscribeOnPublishedThread(this);
        }

        // Sends JSON to RFA-generating API and downloads the output
        public void RevitDownload()
        {
            // Exit if Revit model unavailable
            if (!RevitDownloadOptionEnabled) return;

            // Default file name
            string save_file_name = "3DM_" + silencerModelName;

            // JSON as a string
            string json = "{\"1\":\"" + save_file_name + ".rfa\",\"2\":\"" + save_file_name + ".txt\"}";

            // Checks only that a network connection exists. Whether the service answers is handled
            // in Downloader.
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                // AddExtension with DefaultExt turns "3DM_SLHS" into "3DM_SLHS.zip".
                SaveFileDialog dialog = new SaveFileDialog
                {
                    AddExtension = true,
                    DefaultExt = "zip",
                    OverwritePrompt = true,
                    FileName = save_file_name,
                    Filter = "Zip Archive | *.zip",
                };

                if (dialog.ShowDialog() == true)
                { 
                    // Not awaited, so RevitDownload returns at once and failures are caught inside
                    // Downloader. The json names both files, e.g.
                    // {"1":"3DM_SLHS.rfa","2":"3DM_SLHS.txt"}.
                    Downloader(dialog.FileName, json, "3D", "test.zip");
                }
            }
            else
            {
                MessageBox.Show("Coulnd't reach internet, please contact IT support or check your network connection.");
            }
        }

        // Downloads zip file from the API to local file
        private async Task Downloader(string storePath, string json, string name, string filename)
        {
            // Link for API
            string url = "https://www.silencer-vendor.example/Update/Verso/3D.php";

            try
            {
                using (var client = new HttpClient())
                {
                    // Time-out for client
                    client.Timeout = TimeSpan.FromSeconds(30);
                    
                    // Create api request parameters
                    var form = new MultipartFormDataContent
                    {
                        { new StringContent(json), name, filename },
                    };

                    // Get request response
                    var response = await client.PostAsync(url, form);

                    // Write return as a zip archive to user chosen file path
                    if (response.IsSuccessStatusCode)
                    {
                        // A file is written only for a success status. File.Create replaces an
                        // existing file, which the dialog has already confirmed.
                        using (var stream = System.IO.File.Create(storePath))
                        {
                            await response.Content.CopyToAsync(stream);
                            // Closed before Process.Start so the archive is fully written and
                            // released when the associated program opens it.
                            stream.Close();
                            Process.Start(@storePath);
                        }
                        
                    }
                    else
                    {
                        MessageBox.Show("Bad response from the server: " + (int)response.StatusCode + " " + response.ReasonPhrase);
                    }
                }
            }
            catch (Exception e)
            {
                // The user is told, e.g. when the service cannot be reached or times out.
                MessageBox.Show("Couldn't download the 3D model: " + e.Message);
                // Prints each nested cause as well as the outer message.
                do
                {
                    Console.WriteLine(e.Message);
                    e = e.InnerException;
                } while (e != null);
            }
        }
        // Updates model name and download availability on silencer model change
        public Task HandleAsync(SilencerModelChanged message, CancellationToken cancellationToken)
        {
            // Stores the model, not the type, for the file name. Until the first event it is null
            // and the name is just "3DM_".
            silencerModelName = message.SilencerModel.ToString();
            // RectangularRound silencers have no 3D download; every other type enables it.
            if (message.SilencerType == CalcSilence.Enums.SilencerType.RectangularRound)
            {
                RevitDownloadOptionEnabled = false;
            }
            else
            {
                RevitDownloadOptionEnabled = true;
            }

            return Task.FromResult(false);
        }
    }
}
