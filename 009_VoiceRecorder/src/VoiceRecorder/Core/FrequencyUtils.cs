using System;

namespace VoiceRecorder.Core
{
    public static class FrequencyUtils
    {
        /// <summary>
        /// Find the fundamental frequency via FFT and AMDF algorithms.
        /// </summary>
        /// <param name="sampleRate">The sample rate of <paramref name="x"/></param>
        /// <param name="minFreq">The min fundamental frequency in source data.</param>
        /// <param name="maxFreq">The max fundamental frequency in source data.</param>
        /// <returns>The fundamental frequency,If the return value is 0,it means unvoited data.</returns>
        public static double FindFundamentalFrequency(float[] x, int sampleRate, double minFreq, double maxFreq)
        {
            float[] magnitude = FftAlgorithm.Calculate(x);
            // Converts Hz to a bin: 80 Hz at 44100 Hz over 4096 bins is bin 7. The upper bound is
            // exclusive, hence + 1.
            int low = Math.Max(0, (int)(minFreq * magnitude.Length / sampleRate));
            int up = Math.Min(magnitude.Length, (int)(maxFreq * magnitude.Length / sampleRate) + 1);

            // Picks the three largest bins in the range, which need not be local maxima. The range
            // should span at least three bins.
            int[] peakIndices = FindTopPeakIndices(magnitude, low, up - low, 3);
            // A top-three bin at the low edge means unvoiced. This also keeps index from being 0
            // below, because index 0 only occurs when low is 0.
            if (Array.IndexOf(peakIndices, low) >= 0)
                return 0;

            // Longest period in samples, e.g. 44100 / 80 = 551. It is also the count of summed
            // differences, so x must hold at least maxShift + end samples.
            int maxShift = (int)(sampleRate / minFreq);
            double min = double.PositiveInfinity;
            int fundamentalPeriod = 0;
            for (int i = 0; i < peakIndices.Length; i++)
            {
                int index = peakIndices[i];

                // Bin k spans periods from N/(k+1) to N/k samples; with 4096 bins, bin 10 spans
                // 372 to 409.
                int start = magnitude.Length / (index + 1);
                int end = magnitude.Length / index;

                CalcError(x, 0, maxShift, start, end, out int period, out double error);
                if (error < min)
                {
                    min = error;
                    fundamentalPeriod = period;
                }
            }

            //unvoited data or noise,considered as unvoited data.
            if (min < 0.000001 || fundamentalPeriod < double.Epsilon)
                return 0;

            // A period of 400 at 44100 Hz gives 110.25 Hz.
            return (double)sampleRate / fundamentalPeriod;
        }

        /// <summary>
        /// Plain peak pick with no period check, returning the bin's centre frequency.
        /// </summary>
        public static double FindFundamentalFrequency_(float[] x, int sampleRate, double minFreq, double maxFreq)
        {
            float[] magnitude = FftAlgorithm.Calculate(x);
            int low = Math.Max(0, (int)(minFreq * magnitude.Length / sampleRate));
            int up = Math.Min(magnitude.Length, (int)(maxFreq * magnitude.Length / sampleRate) + 1);

            float maxMag = float.NegativeInfinity;
            int index = -1;
            for (int i = low; i < up; i++)
            {
                if (magnitude[i] > maxMag)
                {
                    maxMag = magnitude[i];
                    index = i;
                }
            }

            // The threshold applies to squared magnitude. An empty range leaves maxMag at negative
            // infinity, so it returns 0 instead of using index -1.
            if (maxMag < 1e-4f)
            {
                return 0;
            }
            else
            {
                // Bin 20 at 44100 Hz over 4096 bins gives about 215.3 Hz.
                return (double)index * sampleRate / magnitude.Length;
            }
        }

        /// <summary>
        /// Find the fundamental frequency via AMDF (average magnitude difference function);
        /// </summary>
        /// <param name="x">Source data.</param>
        /// <param name="offset">Elements'offset in <paramref name="x"/>to start calculate.</param>
        /// <param name="length">The number of elements to calculate.</param>
        /// <param name="start">The start period for calculate fundamental frequency.</param>
        /// <param name="end">The end period for calculate fundamental frequency.</param>
        /// <param name="error">The error in <paramref name="periodOfMinErrorAmdfFn"/>.</param>
        /// <param name="periodOfMinErrorAmdfFn">The period of min error in AMFD function.</param>
        private static void CalcError(float[] x, int offset, int length, int start, int end,
            out int periodOfMinErrorAmdfFn, out double error)
        {
            error = double.PositiveInfinity;
            periodOfMinErrorAmdfFn = 0;

            // Tries at most 30 evenly spaced candidates; an empty or reversed range still tries
            // start once.
            int tryCount = end - start;
            if (tryCount > 30)
                tryCount = 30;
            else if (tryCount <= 0)
                tryCount = 1;

            for (int i = 0; i < tryCount; i++)
            {
                // The period stays below end because i < tryCount.
                int period = start + (end - start) * i / tryCount;
                double total = 0;
                for (int j = 0; j < length; j++)
                {
                    // Sums squared differences and reads up to index offset + length + period - 1.
                    double diff = x[offset + j] - x[offset + j + period];
                    total += diff * diff;
                }

                // The strict comparison keeps the earliest period on ties.
                if (error > total)
                {
                    error = total;
                    periodOfMinErrorAmdfFn = period;
                }
            }
        }

        /// <summary>
        /// Find the top values indices from <paramref name="x"/>.
        /// </summary>
        /// <param name="x">Source value.</param>
        /// <param name="offset">Elements'offset in <paramref name="x"/>to start find.</param>
        /// <param name="length">The number of elements to find.</param>
        /// <param name="topCount">The number of top values to find.</param>
        private static int[] FindTopPeakIndices(float[] x, int offset, int length, int topCount)
        {
            // Seeded with the first topCount values. min holds the kept values, and indices holds
            // their absolute positions; the result is unordered.
            double[] min = new double[topCount];
            int minPosition, j, k;
            for (int i = 0; i < topCount; i++)
            {
                min[i] = x[i + offset];
            }


            int[] indices = new int[topCount];
            for (int i = 0; i < topCount; i++)
            {
                indices[i] = i + offset;
            }

            double minValue = min[0];
            minPosition = 0;
            for (int i = 1; i < topCount; i++)
            {
                if (minValue > min[i])
                {
                    minValue = min[minPosition = i];
                }
            }

            for (j = topCount; j < length; j++)
            {
                // Replaces the smallest kept value and rescans for the new smallest. On ties the
                // earlier index stays.
                if (minValue < x[j + offset])
                {
                    min[minPosition] = x[indices[minPosition] = j + offset];
                    minValue = min[minPosition = 0];
                    for (k = 1; k < topCount; k++)
                    {
                        if (minValue > min[k])
                        {
                            minValue = min[minPosition = k];
                        }
                    }
                }
            }

            return indices;
        }
    }
}
