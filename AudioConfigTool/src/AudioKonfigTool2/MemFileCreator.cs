/*
 * Builds a binary flash image file from one device config, the signal configs and the audio file
 * entries, laid out as all config structs first and then the raw audio data. Create drives a fixed
 * sequence: it opens the output, adds the size of every config struct to _FlashBytesUsed, then
 * places each distinct audio file at the current offset, so each base address points past all
 * structs and earlier audio. Once every address and length is known, a CRC8 is stored in each
 * audio config, and WriteMemFile emits the bytes in the same order the offsets were counted.
 */
using System;
using System.IO;
using System.Linq;

namespace AudioKonfigTool2
{
    public class MemFileCreator
    {
        /// <summary>
        /// The flash size of the chip in bytes
        /// </summary>
        public static readonly uint c_FlashSizeBytes = 2096128;

        /// <summary>
        /// Represents all possible direct errors that can be returned by the 'Create()' method
        /// </summary>
        public enum Errors
        {
            /// <summary>
            /// No error
            /// </summary>
            NONE,

            /// <summary>
            /// Invalid paramters
            /// </summary>
            PARAMS_INVALID,

            /// <summary>
            /// Too much data
            /// </summary>
            MEMORY,

            /// <summary>
            /// Unknown exception
            /// </summary>
            EXCEPTION
        };

        /// <summary>
        /// The arrays are kept by reference, so the BaseAddr, Format, Length and CrcChecksum values
        /// that Create fills in land in the caller's audio file elements.
        /// </summary>
        public MemFileCreator(Configs.DeviceConfig[] dev_cfg, Configs.SignalConfig[] sig_cfg, Configs.AudioFile[] aud_files)
        {
            _DevCfg = dev_cfg;
            _SigCfg = sig_cfg;
            _AudFiles = aud_files;
            _FlashBytesUsed = 0;
        }

        /// <summary>
        /// Only the signal and audio arrays are checked here; a null or empty device array makes
        /// the _DevCfg[0] access throw, which ends in EXCEPTION.
        /// </summary>
        public Errors Create(string path)
        {
            //Check parameters
            if (_SigCfg == null || _AudFiles == null)
            {
                return Errors.PARAMS_INVALID;
            }

            // The order matters: all struct sizes are counted before any audio is placed, and
            // checksums are taken only after addresses and lengths are final, so the CRC covers
            // the values actually written.
            try
            {
                //Open memory file, create if necessary
                OpenMemStream(path);

                //Process device config struct and do some calculations with it
                ProcessDevCfg();

                //Process the signal configs and do some calculations with them
                ProcessSigCfg();

                //Process the audio files and the configuration structures
                if (!ProcessAudioFiles())
                {
                    CloseMemStream();
                    // By this point the output file exists but is empty, since FileMode.Create
                    // truncated it and nothing has been written yet.
                    return Errors.MEMORY;
                }

                //Get the CRC8 checksums for the configuration structures and save them in them
                InsertChecksums();

                //Write the audio and configuration data to the memory file
                WriteMemFile();

                //Close the memory file
                CloseMemStream();
            }
            catch (Exception)
            {
                CloseMemStream();
                return Errors.EXCEPTION;
            }

            return Errors.NONE;
        }

        #region Private
        private Configs.DeviceConfig[] _DevCfg;
        private Configs.SignalConfig[] _SigCfg;
        private Configs.AudioFile[] _AudFiles;
        
        /// <summary>
        /// How many bytes of the flash memory are occupied with data
        /// </summary>
        private int _FlashBytesUsed;

        private Stream _Stream;
        private BinaryWriter _MemWriter;

        private void ProcessDevCfg()
        {
            _FlashBytesUsed += Configs.GetStructSize(_DevCfg[0]);
        }

        private void ProcessSigCfg()
        {
            foreach (Configs.SignalConfig x in _SigCfg)
            {
                _FlashBytesUsed += Configs.GetStructSize(x);
            }
        }

        /// <summary>
        /// Entries with an empty path still reserve their config struct but keep their Cfg fields
        /// unchanged. For example, if the structs total 300 bytes and the first file is 1000 bytes,
        /// it gets base 300 and the next distinct file gets base 1300.
        /// </summary>
        private bool ProcessAudioFiles()
        {
            int multi_input_index = 0;

            if(_AudFiles == null)
            {
                return false;
            }

            for (int i = 0; i < _AudFiles.Length; i++)
            {
                _FlashBytesUsed += Configs.GetStructSize(_AudFiles[i].Cfg);
            }

            for (int i = 0; i < _AudFiles.Length; i++)
            {
                if (!string.IsNullOrEmpty(_AudFiles[i].Path))
                {
                    // A non-negative result is the first earlier entry with the same path; its
                    // address, length and format are copied so the audio is stored once.
                    multi_input_index = CheckMultiInput(_AudFiles[i].Path, i);
                    if (multi_input_index < 0)
                    {
                        //Before we add any value - check if we can handle the file length
                        _AudFiles[i].Cfg.BaseAddr = (uint)_FlashBytesUsed;
                        _AudFiles[i].Cfg.Format = GetAudioType(_AudFiles[i].Path);
                        _AudFiles[i].Cfg.Length = GetAudioFileLen(_AudFiles[i].Path, (Configs.AudioType)_AudFiles[i].Cfg.Format);

                        //Handling corrupt files or files with another encoding
                        if(_AudFiles[i].Cfg.Length == 0)
                        {
                            return false;
                        }

                        if (_FlashBytesUsed + _AudFiles[i].Cfg.Length > c_FlashSizeBytes)
                        {
                            return false;
                        }

                        _FlashBytesUsed += (int)_AudFiles[i].Cfg.Length;
                    }
                    else
                    {
                        _AudFiles[i].Cfg.BaseAddr = _AudFiles[multi_input_index].Cfg.BaseAddr;
                        _AudFiles[i].Cfg.Length = _AudFiles[multi_input_index].Cfg.Length;
                        _AudFiles[i].Cfg.Format = _AudFiles[multi_input_index].Cfg.Format;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// WAV files count at full size, MP3 files count without a leading ID3v2 tag, and any other
        /// type counts as zero.
        /// </summary>
        private uint GetAudioFileLen(string path, Configs.AudioType format)
        {
            int ret = 0;

            if (string.IsNullOrEmpty(path))
            {
                return 0;
            }
            
            ret = (int)((new FileInfo(path)).Length);
            switch (format)
            {
                case Configs.AudioType.MP3:
                    byte[] header = new byte[10];
                    using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                    {
                        fs.Read(header, 0, 10);
                        if ((header[0] == 'I') && (header[1] == 'D') && (header[2] == '3'))
                        {
                            // The ID3v2 tag size is stored in four bytes of 7 bits each. For
                            // example, bytes 00 00 02 01 give (2 << 7) | 1 = 257, and with the
                            // 10-byte header 267 bytes are removed.
                            ret -= (header[6] << 21) | (header[7] << 14) | (header[8] << 7) | (header[9]);
                            ret -= 10;
                        }
                        fs.Close();
                    }
                    break;

                case Configs.AudioType.WAV:
                    break;

                case Configs.AudioType.NONE:
                default:
                    ret = 0;
                    break;
            }

            // Clamps the result when the tag size claims more bytes than the file holds.
            if(ret < 0)
            {
                ret = 0;
            }

            return (uint)ret;
        }

        /// <summary>
        /// Uses a plain string comparison with no path normalisation, so two different spellings of
        /// the same file are treated as separate inputs.
        /// </summary>
        private int CheckMultiInput(string path, int index)
        {
            for (int i = 0; i < index; i++)
            {
                if (!string.IsNullOrEmpty(_AudFiles[i].Path) && (_AudFiles[i].Path.CompareTo(path) == 0))
                {
                    return i;
                }
            }

            return -1;
        }

        private byte GetAudioType(string path)
        {
            // Only the text after the last dot is used, so "a.b.MP3" gives MP3, and a path without
            // a dot is tested as a whole.
            string[] substr = path.Split('.');

            // Only the text after the last dot is checked, in any case, as the playlist accepts it.
            switch (substr.Last().ToLower())
            {
                case "mp3":
                    return (byte)Configs.AudioType.MP3;

                case "wav":
                    return (byte)Configs.AudioType.WAV;

                default:
                    return (byte)Configs.AudioType.NONE;
            }
        }

        /// <summary>
        /// Only audio configs get a checksum here. The CRC runs over every byte of the serialized
        /// struct except the last, because Length - 1 is passed as the count.
        /// </summary>
        private void InsertChecksums()
        {
            byte[] byte_representation = null;

            for (int i = 0; i < _AudFiles.Length; i++)
            {
                byte_representation = Configs.GetAsByte(_AudFiles[i].Cfg);
                _AudFiles[i].Cfg.CrcChecksum = CrcFunctions.Crc8Calc(byte_representation, byte_representation.Length - 1);
            }
        }

        private void OpenMemStream(string out_path)
        {
            // An existing file is overwritten, and no other handle may open it while the image is
            // being written.
            _Stream = new FileStream(out_path, FileMode.Create, FileAccess.Write, FileShare.None);
            _MemWriter = new BinaryWriter(_Stream);
        }
        /// <summary>
        /// Both fields are reset to null, so this is safe to call again from both the MEMORY and
        /// the exception paths.
        /// </summary>
        private void CloseMemStream()
        {
            if (_Stream != null)
            {
                _Stream.Close();
                _Stream = null;
            }

            if (_MemWriter != null)
            {
                _MemWriter.Close();
                _MemWriter = null;
            }
        }

        /// <summary>
        /// The write order of device, signals, audio configs and then audio data matches the order
        /// in which offsets were summed, so each stored BaseAddr matches the file position.
        /// </summary>
        private void WriteMemFile()
        {
            int offset = 0;

            if(_MemWriter == null)
            {
                return;
            }

            _MemWriter.Write(Configs.GetAsByte(_DevCfg[0]));

            foreach (Configs.SignalConfig x in _SigCfg)
            {
                _MemWriter.Write(Configs.GetAsByte(x));
            }

            foreach (Configs.AudioFile x in _AudFiles)
            {
                _MemWriter.Write(Configs.GetAsByte(x.Cfg));
            }

            for (int i = 0; i < _AudFiles.Length; i++)
            {
                // Duplicate paths are skipped because their configs already point at the first
                // copy's data.
                if ((CheckMultiInput(_AudFiles[i].Path, i) < 0) &&
                    !string.IsNullOrEmpty(_AudFiles[i].Path) &&
                    File.Exists(_AudFiles[i].Path))
                {
                    //Write the tracks
                    byte[] audio_data = new byte[_AudFiles[i].Cfg.Length];
                    using (FileStream fs = new FileStream(_AudFiles[i].Path, FileMode.Open, FileAccess.Read))
                    {
                        fs.Read(audio_data, 0, (int)_AudFiles[i].Cfg.Length);
                        // When a tag is present, the buffer is refilled from just past the tag, so
                        // the Length bytes written are the same payload that GetAudioFileLen
                        // measured.
                        if((audio_data[0]=='I') && (audio_data[1]=='D') && (audio_data[2]=='3'))
                        {
                            offset = (audio_data[6] << 21) | (audio_data[7] << 14) | (audio_data[8] << 7) | (audio_data[9]);
                            offset += 10;
                            fs.Position = offset;
                            fs.Read(audio_data, 0, (int)_AudFiles[i].Cfg.Length);
                        }
                        _MemWriter.Write(audio_data, 0, (int)_AudFiles[i].Cfg.Length);
                        fs.Close();
                    }
                }
            }
        }
        #endregion
    }

}
