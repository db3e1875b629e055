/*
 * Analyses one file on disk and reports the outcome through the FinishedProc event. Run joins the
 * folder and file name, detects the encoding, and runs SimpleFileAnalyser with that encoding and
 * the CheckForUnicode setting. It then packs either the analyser's results or a failure kind and
 * message into a SomeStruct. That struct is passed to FinishedProc subscribers.
 */
using System;
using System.Text;
using System.IO;
using SydaVan.SwiftBase.InputFileAnalysis.Exceptions;
using SydaVan.SwiftBase.Readers.Exceptions;

namespace SydaVan.SwiftBase.InputFileAnalysis.File
{
    public class SimpleFileAnalyserWrapper
    {
        public delegate void FinishedHandler(SomeStruct s);

        public event FinishedHandler FinishedProc;

        private string _path;

        private string _fileName;

        public bool CheckForUnicode
        {
            set => _checkForUnicode = value;
        }

        /// <summary>
        /// Defaults to true. It is copied to the analyser before Analyse, so the wide-character
        /// scan runs unless a caller turns it off.
        /// </summary>
        private bool _checkForUnicode = true;

        public Guid ID { get; set; }

        public SimpleFileAnalyserWrapper(Guid id, string filepath, string filename)
        {
            ID = id;
            _fileName = filename;
            _path = filepath;
        }

        /// <summary>
        /// Runs synchronously. Only the exception types caught below become a SomeStruct; any other
        /// exception leaves Run without raising FinishedProc.
        /// </summary>
        public void Run()
        {
            SomeStruct sstruct;
            try
            {
                // If _fileName is an absolute path, Path.Combine returns it unchanged and _path is
                // ignored.
                var p = System.IO.Path.Combine(_path, _fileName);

                float probability;
                // The detected encoding and its probability are passed on in the result, so
                // callers can judge how far to trust the decoding.
                Encoding encToUse = EncodingDetector.DetectEncoding(p, out probability);

                var analyser = new SimpleFileAnalyser(p, encToUse);

                analyser.CheckForUnicode = _checkForUnicode;
                analyser.Analyse();

                sstruct = new SomeStruct(ID, analyser.MaximumFieldLenghts, analyser.FileFormat,
                    analyser.TotalRecords, analyser.FieldSeperator, analyser.Qualified, analyser.Qualifier,
                    analyser.RecordLength, analyser.HeaderRecord, encToUse, probability,
                    false);

                // The reader is closed only on success. When any analysis exception propagates to
                // the catches below, it stays open.
                analyser.CloseReader();
            }
            catch (IOException e)
            {
                // Uses the constructor that takes only the ID and message, so no
                // FileAnalysisResult kind is given.
                sstruct = new SomeStruct(ID, e.Message);
            }
            catch (FlatFixedRecordSizeInvalidException e)
            {
                sstruct = new SomeStruct(ID, FileAnalysisResult.ErrorInData, e.Message);
            }
            catch (EmptyFileException e)
            {
                sstruct = new SomeStruct(ID, FileAnalysisResult.EmptyDataFile, e.Message);
            }
            catch (MaximumFieldLengthExceededException e)
            {
                sstruct = new SomeStruct(ID, FileAnalysisResult.FieldOverMaxLength, e.Message);
            }
            catch (TooManyFieldsException e)
            {
                // Maps to the same result kind as an over-long field, so only the message tells
                // the two cases apart.
                sstruct = new SomeStruct(ID, FileAnalysisResult.FieldOverMaxLength, e.Message);
            }
            catch (UnicodeDataException e)
            {
                sstruct = new SomeStruct(ID, FileAnalysisResult.UnicodeData, e.Message);
            }

            // Raise the FinishedProc event and pass it the  instance of the class.
            FinishedProc?.Invoke(sstruct);
        }
    }
}
