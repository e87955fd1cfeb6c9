namespace SyroMex
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using System.Windows;
    using System.Threading;
    /// <summary>
    /// This class is a simple data holder, we just need to start the digest
    /// processing
    /// </summary>
    public class SimpleFileData
    {
        // Data we were given
        private readonly string filename;
        private readonly int fileAttributes;
        private readonly long filesize;

        // Are we currently computing the digest?
        private bool busy;

        // How many threads we have running (static so we only have one instance)
        private static long threadsRunning;

        /// <summary>
        /// Construct with the filename, etc. in a SimpleFileName structure
        /// </summary>
        /// <param name="name">File name</param>
        /// <param name="attributes">Attributes</param>
        /// <param name="size">File size</param>
        public SimpleFileData(string name, int attributes, long size)
        {
            filename = name;
            fileAttributes = attributes;
            filesize = size;
        }

        // Disable base constructor
        private SimpleFileData()
        {}



        /// <summary>
        /// Returns the file name
        /// </summary>
        public string FileName
        {
            get { return filename; }
        }

        /// <summary>
        /// Returns the attributes
        /// </summary>
        public int FileAttributes
        {
            get { return fileAttributes; }
        }

        /// <summary>
        /// Returns the file size
        /// </summary>
        public long FileSize
        {
            get { return filesize; }
        }

        /// <summary>
        /// Indicates that the object is currently busy
        /// </summary>
        public bool Busy
        {
            get { return busy; }
        }
        
        /// <summary>
        /// Gets/Sets the computed digest
        /// </summary>
        public string Digest { get; set; }

        /// <summary>
        /// The counter is static, so every instance reports the same total of digests currently in
        /// progress.
        /// </summary>
        public long ThreadsRunning
        {
            // Interlocked.Read keeps the 64-bit read atomic even in a 32-bit process.
            get { return Interlocked.Read(ref threadsRunning); }
        }

        public override string ToString()
        {
            return filename;
        }

        /// <summary>
        /// Get or set whether to use a complete digest (SHA256) or just a fast digest (SHA1). The SHA1 uses 4kb, the SHA 4mb
        /// </summary>
        public bool CompleteDigest { get; set; }

        /// <summary>
        /// This should be the only operation allowed for this class. We perform the
        /// SHA1 hash on the file block by block. This doesn't load the entire file
        /// in main memory, so it will work for very large files after all.
        /// </summary>
        public void PerformDigest(ref GlobalData globalData)
        {
            // Set our state.
            busy = true;

            // busy is set before the try and cleared in finally, so it also returns to false after
            // a swallowed exception.
            try
            {
                // Count the number of threads we have running
                Interlocked.Increment(ref threadsRunning);

                // Figure out our chunk size, based on the complete flag... standard SHA/SHA1 is 4kb,
                // for the amount of certainty that we want, use 4mb chunks
                int chunkSize;
                if (CompleteDigest)
                {
                    // 4194304 is 4 × 1024 × 1024 (4 MB) per read; 4096 is 4 KB.
                    chunkSize = 4194304;
                }
                else
                {
                    chunkSize = 4096;
                }

                // Open our file
                using (FileStream stream = File.OpenRead(filename))
                {
                    // Figure out how many bytes we're going to chunk
                    int workingSize = (int)System.Math.Min(chunkSize, filesize);

                    // Create our work buffer
                    byte[] block = new byte[workingSize + 2];
                    // hash stays null when the scan is aborted, and the base64 step below is then
                    // skipped, leaving Digest unset.
                    byte[] hash = null;

                    // Select a hash algorithm - SHA1 hash algo by default but use the SHA256 if
                    // complete scan selected... I am new to crypto programming but I hope this will work well
                    // Use SHA256 algorithm if file digest
                    if (CompleteDigest)
                    {
                        using (SHA256Managed algo = new SHA256Managed())
                        {
                            int read = 0;


                            // Loop until we have walked over the file
                            while (!globalData.Aborted && (read = stream.Read(block, 0, workingSize)) > 0)
                            {
                                // Process the file in chunks
                                algo.TransformBlock(block, 0, read, block, 0);
                            }

                            // An abort mid-file ends the loop early; skipping the final block
                            // means a partial file never gets a digest.
                            if (!globalData.Aborted)
                            {
                                // Handle any partial chunks
                                algo.TransformFinalBlock(block, 0, 0);
                                // All data already went through TransformBlock, so the final call
                                // takes zero bytes just to close the hash.
                                hash = algo.Hash;
                            }
                        }
                    }
                    else if (!globalData.Aborted)
                    {
                        // Only use SHA1 hashing if not the "Complete" Deal
                        using (SHA1Managed algo = new SHA1Managed())
                        {
                            // Read in the block of data and perform the digest
                            stream.Read(block, 0, workingSize);
                            // ComputeHash covers the whole buffer of workingSize + 2 bytes, not
                            // only what Read returned. A 100-byte file hashes 102 bytes, the last
                            // two zero. Files of at least 4096 bytes that share their first 4096
                            // bytes get the same digest.
                            hash = algo.ComputeHash(block);
                        }
                    }

                    // Convert the hash into base-64
                    if (!globalData.Aborted)
                    {
                        StringBuilder sb = new StringBuilder();
                        using (ToBase64Transform base64Transform = new ToBase64Transform())
                        {
                            // Allocate our output block
                            byte[] outputBlock = new byte[base64Transform.OutputBlockSize];

                            // See if we can do a one-shot conversion
                            if (!base64Transform.CanTransformMultipleBlocks)
                            {
                                // ToBase64Transform takes 3 input bytes and emits 4 characters. A
                                // 20-byte SHA1 hash runs six full blocks (18 bytes), and the last
                                // 2 bytes become a padded final block, giving 28 characters. A
                                // 32-byte SHA256 hash gives 44.
                                int position = 0;
                                int stepSize = base64Transform.InputBlockSize;

                                // Process the hash one block at a time
                                while (hash.Length - position > stepSize)
                                {
                                    // The loop uses > rather than >=, so a remainder of exactly
                                    // one block is left for TransformFinalBlock.
                                    base64Transform.TransformBlock(hash, position, stepSize, outputBlock, 0);

                                    // Step the pointers
                                    position += base64Transform.InputBlockSize;

                                    // Move the data to the output buffer
                                    for (int i = 0; i < base64Transform.OutputBlockSize; ++i)
                                    {
                                        sb.Append((char)outputBlock[i]);
                                    }
                                }

                                // Process any remainder
                                outputBlock = base64Transform.TransformFinalBlock(hash, position, hash.Length - position);

                                // Move the data to the output buffer
                                for (int i = 0; i < outputBlock.Length; ++i)
                                {
                                    sb.Append((char)outputBlock[i]);
                                }
                            }
                            else
                            {
                                 // This branch runs only if the transform reports multi-block
                                 // support; the catch below shows the message.
                                 throw new ApplicationException("The ToBase64Transform implementation is not compatible with this program!");
                            }
                        }

                        // Convert to a string
                        Digest = sb.ToString();
                    }
                }
            }
            catch (ApplicationException ae)
            {
                // Only this compatibility error reaches the user. File access errors land in the
                // SystemException catch and leave Digest unset.
                MessageBox.Show(ae.Message);
            }
            catch (OutOfMemoryException)
            {
                // Process Quietly
            }
            catch (SystemException)
            {
                // Process Quietly
            }
            finally
            {
                // Decrement the thread counter
                Interlocked.Decrement(ref threadsRunning);

                // Set the busy flag back to false so that the main thread knows we're done
                busy = false;
            }
        }
    }
}
