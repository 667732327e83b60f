using System;

namespace VoiceRecorder.Core
{
    /// <summary>
    /// Provides shared Fast Fourier Transform (FFT) implementation that can be used by different audio analysers.
    /// </summary>
    public static class FftAlgorithm
    {
        /// <summary>
        /// Performs FFT calculation.
        /// </summary>
        /// <param name="buffer">Input buffer with <b>float</b> samples.</param>
        public static float[] Calculate(float[] buffer)
        {
            // Returns unscaled squared magnitudes for all dataSize bins; for real input the upper
            // half mirrors the lower half.
            int dataSize;
            Complex[] complex;
            int numBits, i;

            // Check if we can use the optimized verssion of the algorithm
            if (IsPowerOf2(buffer.Length))
            {
                dataSize = buffer.Length;
                // NumberOfBits(1024) is 11, but indices 0 to 1023 need only 10 bits.
                numBits = NumberOfBits(dataSize) - 1;
            }
            else
            {
                // Pads up to the next power of two, so 1000 samples give 10 bits and 1024 bins.
                // One sample is padded to 2, since IsPowerOf2 rejects 1. Positions past
                // buffer.Length are never written.
                numBits = NumberOfBits(buffer.Length);
                dataSize = 1 << numBits;
            }

            // Convert to complex
            complex = new Complex[dataSize];
            for (i = 0; i < buffer.Length; i++)
            {
                // Scattering the input to bit-reversed positions makes the butterflies below
                // produce natural-order output.
                int destPosition = BitReverse(i, numBits);
                complex[destPosition] = new Complex(buffer[i]);
            }

            // Loop for each precalculated size
            int bsq;
            for (int stage = 0; stage < numBits; stage++)
            {
                bsq = 1 << stage;

                // This gives -π at stage 0 and -π/4 at stage 2.
                double angle = -2 * Math.PI / (bsq * 2);

                // Loop for each D&C set
                for (int offset = 0; offset < bsq; offset++)
                {
                    Complex w = new Complex(0, angle * offset).Exp();

                    // Loop within each set (combine ODD and EVEN nodes)
                    for (int i2 = offset; i2 < dataSize; i2 += bsq * 2)
                    {
                        Complex even = complex[i2];
                        Complex odd = w * complex[i2 + bsq];

                        complex[i2] = even + odd;
                        complex[i2 + bsq] = even - odd;
                    }
                }
            }

            float[] result = new float[dataSize];
            for (int x = 0; x < result.Length; x++)
            {
                result[x] = (float)complex[x].NormSquared();
            }

            return result;
        }

        private static int NumberOfBits(int x)
        {
            int result = 0;
            while (x > 0)
            {
                result++;
                x >>= 1;
            }

            return result;
        }

        /// <summary>
        /// Keeps n and appends its bits from the lowest upward; the final mask drops the original
        /// bits. For n = 6 and bits = 3, 110 becomes 011 = 3.
        /// </summary>
        private static int BitReverse(int n, int bits)
        {
            int reversedN = n;
            int count = bits - 1;

            n >>= 1;
            while (n > 0)
            {
                reversedN = (reversedN << 1) | (n & 1);
                count--;
                n >>= 1;
            }

            return ((reversedN << count) & ((1 << bits) - 1));
        }

        private static bool IsPowerOf2(int x)
        {
            // 0 and 1 count as not powers of two.
            if (x <= 1)
            {
                return false;
            }

            return (x & (x - 1)) == 0;
        }
    }
}
