using Garverio.Core.App_LocalResource;
using Garverio.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;

namespace Garverio.Core.Compression
{
    /// <summary>
    /// Gestisce Compressione e Decompressione, Estrazione di files di tipo VSTO ZIP, e WINZIP.
    /// Sul sorgente originale era Compression.Zip.cs, rinominato per comodità.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class PKZip
    {
        /// <summary>
        /// Estrae il contenuto di un file compresso con estenzione ZIP nella cartella di destinazione.
        /// </summary>
        /// <param name="sourceArchiveFileName">the path on the file system to the source zip archive</param>
        /// <param name="destinationDirectory">the path on the file system to the directory to extract to, must already exist（已存在）</param>
        public static void ExtractAllFilesToDirectory(string sourceArchiveFileName, string destinationDirectory) => ZipFile.ExtractToDirectory(sourceArchiveFileName, destinationDirectory);

        /// <summary>
        /// Estrae un singolo file contenuto in un file ZIP di tipo VSTO.
        /// </summary>
        /// <param name="filename">Filename del file da estrarre dal file Zip, ad esempio customUI11.xml</param>
        /// <param name="zipFileStream">Stream io del file</param>
        /// <returns>Ritorna una stringa di tipo XML</returns>
        public static string ExtractTextContentFromFile(string filename, Stream zipFileStream)
        {
            // The archive is disposed on return, and by default ZipArchive also closes the
            // caller's stream.
            using (ZipArchive archive = new ZipArchive(zipFileStream))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    // Name has no folder part, so the first entry with this name in any folder is
                    // returned. The comparison is case-sensitive.
                    if (entry.Name == filename)
                    {
                        using (var bs = new BufferedStream(entry.Open()))
                        {
                            // Uses the StreamReader defaults: UTF-8 unless a byte order mark says
                            // otherwise.
                            using (StreamReader reader = new StreamReader(bs))
                            {
                                return reader.ReadToEnd();
                            }
                        }
                    }
                }
            }

            // Reached only when no entry matches, which includes an empty archive.
            throw new Exception(ErrorHelper.PrintError("Error001", string.Format(LanguageResource.Error001, filename)));
        }
        
        
        /// <summary>
        /// Comprime un singolo file nell'archivio zip.
        /// </summary>
        /// <param name="virtualFilename">Nome virtuale, ad esempio se volessimo gestire la compressione di un xml il nome virtuale sarà test.xml.</param>
        /// <param name="textContent">Testo vero e proprio come ad esempio la stringa JSON/XML.</param>
        /// <returns></returns>
        public static byte[] GetCompressedFileBytes(string virtualFilename, string textContent)
        {
            using (var zipStream = new MemoryStream())
            {
                    // leaveOpen true keeps zipStream usable after the archive is disposed.
                    // Disposal writes the central directory, so ToArray must come after this
                    // block.
                    using (var archive = new ZipArchive(zipStream, ZipArchiveMode.Create, true))
                    {
                        var entry = archive.CreateEntry(virtualFilename);

                        // StreamWriter writes UTF-8 without a byte order mark. Disposing it closes
                        // the entry before the archive is closed.
                        using (var writer = new StreamWriter(entry.Open()))
                        {
                            writer.Write(textContent);
                        }
                    }

                return zipStream.ToArray();
            }
        }

        [ExcludeFromCodeCoverage]
        public static void CompressFiles(string fileName, IEnumerable<string> files)
        {
            // Create mode fails if fileName already exists.
            var archive = ZipFile.Open(fileName, ZipArchiveMode.Create);

            try
            {
                foreach (var file in files)
                {
                    // Only the file name is stored, so two inputs with the same name from
                    // different folders become duplicate entries.
                    archive.CreateEntryFromFile(file, Path.GetFileName(file), CompressionLevel.Optimal);
                }
            }
            finally
            {
                // Writes the archive and releases the file even when adding an entry throws.
                archive.Dispose();
            }
        }
    }
}
