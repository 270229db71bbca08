using System;
using System.IO;
using Android.Content;
using Selleno.Android.Xamarin.PopcardChecker.Constants;

namespace Selleno.Android.Xamarin.PopcardChecker.Helper
{
    public static class SqlLiteDbHelper
    {
        /// <summary>
        /// Copies the bundled raw database to databasePath. It then deletes the file for the
        /// previous version, e.g. "PopCardChecker2" when DatabaseVersion is 3.
        /// </summary>
        public static void CreateDatabase(Context androidContext, string databasePath)
        {
            //Open input stream
            var input = androidContext.Resources.OpenRawResource(Resource.Raw.PopCardProductRepository);
            FileStream output = new FileStream(databasePath, FileMode.OpenOrCreate, FileAccess.Write);

            //Transfer bytes from the input to output
            ReadWriteStream(input, output);

            //If there is an existing file from the old DB version then delete it
            var oldDBFilePath = Path.Combine(Environment.GetFolderPath(
                Environment.SpecialFolder.MyDocuments), NexusConstants.DatabaseName + (NexusConstants.DatabaseVersion - 1));

            if (File.Exists(oldDBFilePath))
                File.Delete(oldDBFilePath);
        }

        /// <summary>
        /// Copies in 256-byte chunks until Read returns 0. It closes both streams, so callers must
        /// not reuse them.
        /// </summary>
        private static void ReadWriteStream(Stream readStream, Stream writeStream)
        {
            var bytes = new byte[256];

            var length = readStream.Read(bytes, 0, bytes.Length);

            while (length > 0)
            {
                writeStream.Write(bytes, 0, length);

                //Read again
                length = readStream.Read(bytes, 0, bytes.Length);
            }

            //Close the data streams
            readStream.Close();
            writeStream.Close();
        }
    }
}
