/*
 * Extracts a zip archive into a directory through a ZipExtractor that reports progress via
 * FastZipEvents, returning a boolean plus readable messages in Failures. ExtractZip resets the
 * counters and flags that the three private handlers update, so one instance should run one
 * extraction at a time. Caught exceptions go both into a fresh ScanState and into Failures.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

namespace ZipHelper
{
    class MyFastZip
    {
        private StringCollection failures;
        private bool bDirectoryFailure;
        private bool bFileFailure;
        private int nFilesProcessed;
        private ScanState bma;

        public MyFastZip()
        {
            // Created once and only cleared per extraction, so a caller holding this collection
            // sees it emptied by the next ExtractZip call.
            failures = new StringCollection();
            ExtractDetails = new ScanState();
        }

        public StringCollection Failures
        {
            get
            {
                return failures;
            }
        }

        public ScanState ExtractDetails
        {
            get
            {
                return bma;
            }
            private set
            {
                bma = value;
            }
        }

        private void DirectoryFailure(object Sender, ScanFailureEventArgs e)
        {
            string s;
            bDirectoryFailure = true;
            s = string.Format("Directory Failure\r\n" + "Failed Name: {0}\r\n" + "Exception: {1}", e.Name, e.Exception.Message);
            failures.Add(s);
        }

        private void FileFailure(object Sender, ScanFailureEventArgs e)
        {
            string s;
            bFileFailure = true;
            s = string.Format("File Failure\r\n" + "Failed Name: {0}\r\n" + "Exception: {1}", e.Name, e.Exception.Message);
            failures.Add(s);
        }

        private void FileProcessed(object Sender, ScanEventArgs e)
        {
            nFilesProcessed++;
        }

        public bool ExtractZip(string SourceZIP, string TargetDir)
        {
            bool success;
            FastZipEvents events;
            string s2;
            string s3;
            string s4;

            success = true;
            // Each call replaces the ScanState, so one obtained earlier keeps that call's
            // exceptions.
            ExtractDetails = new ScanState();
            failures.Clear();
            bDirectoryFailure = false;
            bFileFailure = false;
            nFilesProcessed = 0;
            events = new FastZipEvents();
            events.DirectoryFailure += DirectoryFailure;
            events.FileFailure += FileFailure;
            events.ProcessFile += FileProcessed;

            try
            {
                var fastZip = new ZipExtractor(events);

                fastZip.CreateEmptyDirectories = true;
                fastZip.RestoreDateTimeOnExtract = true;
                
                fastZip.ExtractZip(SourceZIP, TargetDir, null);
            }
            catch (IOException ex)
            {
                // IOException derives from SystemException, so this handler must come first to be
                // reached. Exceptions outside SystemException propagate to the caller.
                ExtractDetails.extractIOException = ex;
                s3 = string.Format("Error Extracting {0}\r\n" + "{1}{2}", SourceZIP, ex.GetType(), ex.Message);
                failures.Add(s3);
                success = false;
            }
            catch (SystemException ex)
            {
                ExtractDetails.extractSystemException = ex;
                s4 = string.Format("Error Extracting {0}\r\n" + "{1}{2}", SourceZIP, ex.GetType(), ex.Message);
                failures.Add(s4);
                success = false;
            }

            // With zero files processed and no file failure, a message is added yet true is
            // returned immediately, before the directory-failure check below.
            if (success && nFilesProcessed == 0)
            {
                s2 = string.Format("Error Extracting {0}", SourceZIP);
                failures.Add(s2);
                if (!bFileFailure)
                {
                    return true;
                }
                success = false;
            }

            // Event-reported failures do not throw, so these flags turn them into a false result.
            if (bDirectoryFailure || bFileFailure)
            {
                success = false;
            }

            return success;
        }
    }
}
