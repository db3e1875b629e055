namespace Ude.Core
{
    /// <summary>
    /// A UTF8 special cased CharsetProber derivation.
    /// </summary>
    public class UTF8Prober : CharsetProber
    {
        private static float ONE_CHAR_PROB = .50f;

        private CodingStateMachine _mCodingSM;
        private int _mNumOfMultiByteChars;

        /// <summary>
        /// Initializes a new instance of the <see cref="UTF8Prober"/> class.
        /// </summary>
        public UTF8Prober()
        {
            _mNumOfMultiByteChars = 0;
            _mCodingSM = new CodingStateMachine(new UTF8SMModel());
            // Reset also puts the state back to Detecting.
            Reset();
        }

        /// <summary>
        /// Gets the charset name.
        /// </summary>
        /// <returns>The charset name.</returns>
        public override string GetCharsetName()
        {
            return StringTable.LookupString(47379);
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public override void Reset()
        {
            _mCodingSM.Reset();
            _mNumOfMultiByteChars = 0;
            state = ProbingState.Detecting;
        }

        /// <summary>
        /// Handles incoming data.
        /// </summary>
        /// <param name="buf">The buffer of data.</param>
        /// <param name="offset">The offset into the buffer where reading starts.</param>
        /// <param name="len">The length of the buffer to read.</param>
        /// <returns>The state of probing.</returns>
        public override ProbingState HandleData(byte[] buf, int offset, int len)
        {
            int codingState = 0;

            // The scan stops at the first ERROR or ITSME, so any later bytes in the buffer are not
            // read.
            for (int i = offset, count = offset + len; i < count; i++)
            {
                codingState = _mCodingSM.NextState(buf[i]);
                if (codingState == SMModel.ERROR)
                {
                    state = ProbingState.NotMe;
                    break;
                }

                if (codingState == SMModel.ITSME)
                {
                    state = ProbingState.FoundIt;
                    break;
                }

                if (codingState == SMModel.START)
                {
                    // A character is counted only when the machine returns to START after
                    // completing it. Single-byte characters do not raise the count.
                    if (_mCodingSM.CurrentCharLen >= 2)
                    {
                        _mNumOfMultiByteChars++;
                    }
                }
            }

            // The shortcut applies only while still Detecting, so NotMe and FoundIt from the loop
            // are never overwritten.
            if (state == ProbingState.Detecting)
                if (GetConfidence() > SHORTCUT_THRESHOLD)
                    state = ProbingState.FoundIt;

            return state;
        }

        /// <summary>
        /// Gets the confidence.
        /// </summary>
        /// <returns>The confidence (between 0 and 1).</returns>
        public override float GetConfidence()
        {
            // Confidence is capped at 0.99. With n multi-byte characters under 6 it is 1 - 0.99 *
            // 0.5^n: n=0 gives 0.01, n=2 gives 0.7525 and n=5 gives about 0.969. From 6 on it is
            // 0.99.
            float unlike = 0.99f; // instead of 0.0

            if (_mNumOfMultiByteChars < 6)
            {
                for (int i = 0; i < _mNumOfMultiByteChars; i++)
                    unlike *= ONE_CHAR_PROB;

                return (1.0f - unlike);
            }

            return unlike;
        }
    }
}
