/*
 * Estimates the strongest frequency in an audio buffer. Init sizes the work arrays to 2^fftBits
 * and precomputes bin frequencies, a Hann window, low-pass coefficients and a bit-reversal table;
 * it must finish before FindFoundamentalFrequency is called. Each call low-pass filters the
 * samples in place, windows them, runs an in-place FFT and returns the frequency of the strongest
 * bin below half the sample rate. Filter delay state is kept in fields, so successive calls on one
 * instance are filtered as one continuous stream.
 */
using System;
using System.Threading.Tasks;

namespace EvroTro.Services.FrequencyResolver
{
    public interface IFrequencyResolver
    {
        Task Init(int sampleRate = 44100, int fftBits = 13);
        int FindFoundamentalFrequency(float[] samples);
    }

    public class FrequencyResolver : IFrequencyResolver
    {
        /// <summary>
        /// Bit-reversed index for each FFT position, used both for the butterfly twiddles and for
        /// the final reordering.
        /// </summary>
        private int[] bits_;
        private int fftBits_;
        private float[] freq_;
        private int sampleRate_;
        private float[] window_;
        /// <summary>
        /// Imaginary part of the FFT, cleared at the start of every transform because the input is
        /// real.
        /// </summary>
        private float[] xLowpassImag_;
        /// <summary>
        /// Feedback coefficients of the low-pass filter, a1 and a2 divided by a0, filled by
        /// CalcParam.
        /// </summary>
        private readonly float[] a1x_ = new float[2];
        /// <summary>
        /// Feed-forward coefficients b0, b1 and b2 of that filter.
        /// </summary>
        private readonly float[] a2y_ = new float[3];
        /// <summary>
        /// Delay state of the first filter stage: the previous two inputs in slots 0 and 1, the
        /// previous two outputs in slots 2 and 3.
        /// </summary>
        private readonly float[] b1x_ = new float[4];
        /// <summary>
        /// Delay state of the second stage, which reuses the same coefficients, so the two stages
        /// form a fourth-order cascade.
        /// </summary>
        private readonly float[] b2y_ = new float[4];

        public FrequencyResolver() { }

        public async Task Init(int sampleRate = 44100, int fftBits = 13)
        {
            if (fftBits > 15)
                throw new ArgumentOutOfRangeException($"{fftBits} is too big.");

            sampleRate_ = sampleRate;
            fftBits_ = fftBits;
            int fftLength = 1 << fftBits;
            bits_ = new int[fftLength];
            freq_ = new float[fftLength];
            window_ = new float[fftLength];
            xLowpassImag_ = new float[fftLength];

            await Task.Run(() => PrepareData());
        }

        /// <summary>
        /// samples must hold exactly 2^fftBits values: a longer buffer overruns window_, and a
        /// shorter one overruns the FFT loops. The buffer is overwritten with the real part of its
        /// spectrum.
        /// </summary>
        public int FindFoundamentalFrequency(float[] samples)
        {
            Filtering(samples, b1x_, b2y_, a1x_, a2y_);
            ApplyWindow(window_, samples);
            Fft(samples, xLowpassImag_, fftBits_, bits_);

            return (int)FindPeakFreq(freq_, samples, xLowpassImag_, fftBits_);
        }

        private static void Filtering(float[] x, float[] hpx, float[] hpy, float[] lpx, float[] lpy)
        {
            for (int i = 0; i < x.Length; ++i)
            {
                // Inside IirFilt3 the second argument is the delay state, the third holds the
                // feedback coefficients and the fourth the feed-forward ones.
                x[i] = IirFilt3(x[i], hpx, lpx, lpy);
                x[i] = IirFilt3(x[i], hpy, lpx, lpy);
            }
        }

        private static float IirFilt3(float x, float[] hpx, float[] hpy, float[] lpx)
        {
            float y = lpx[0] * x + lpx[1] * hpx[0] + lpx[2] * hpx[1] - hpy[0] * hpx[2] - hpy[1] * hpx[3];
            // The delay line is shifted after y is computed, so the next sample sees this one as
            // x[n-1].
            hpx[1] = hpx[0]; hpx[0] = x;
            hpx[3] = hpx[2]; hpx[2] = y;

            return y;
        }

        private static void ApplyWindow(float[] window, float[] signals)
        {
            for (int i = 0; i < signals.Length; ++i)
            {
                signals[i] *= window[i];
            }
        }

        private static int FindPeakFreq(float[] freq, float[] xr, float[] xi, int bits)
        {
            float max = -1;
            int maxindex = -1, halfFftLen = 1 << (bits - 1);

            // Only bins below half the sample rate are scanned. Bin 0 is included, and on ties the
            // lowest bin wins.
            for (int i = 0; i < halfFftLen; ++i)
            {
                float abs2 = xr[i] * xr[i] + xi[i] * xi[i];
                if (abs2 > max)
                {
                    max = abs2;
                    maxindex = i;
                }
            }

            // For example, at 44100 Hz with 8192 bins, bin 10 maps to 53.83 Hz and the method
            // returns 53, so results step by about 5.4 Hz.
            return (int)freq[maxindex];
        }

        private static void Fft(float[] data_r, float[] data_i, int bits, int[] bits_table)
        {
            Array.Clear(data_i, 0, data_i.Length);

            int mask, stride, base_index, upper, fftLength = 1 << bits,
                direction = fftLength / 2;
            double cosinus, sinus;
            float xr, xi;

            // Each pass combines pairs that are direction apart and then halves direction. After
            // bits passes the spectrum is in bit-reversed order.
            for (upper = 0; upper < bits; ++upper)
            {
                for (base_index = 0; base_index < fftLength; )
                {
                    for (int comp = 0; comp < direction; ++comp)
                    {
                        mask = bits_table[base_index / direction];
                        var phase = 6.283185 * mask / fftLength;
                        cosinus = Math.Cos(phase);
                        sinus = Math.Sin(phase);
                        stride = base_index + direction;
                        xr = (float)(data_r[stride] * cosinus + data_i[stride] * sinus);
                        xi = (float)(data_i[stride] * cosinus - data_r[stride] * sinus);
                        data_r[stride] = data_r[base_index] - xr;
                        data_i[stride] = data_i[base_index] - xi;
                        data_r[base_index] += xr;
                        data_i[base_index] += xi;
                        ++base_index;
                    }
                    base_index += direction;
                }
                direction /= 2;
            }

            for (base_index = 0; base_index < fftLength; ++base_index)
            {
                upper = bits_table[base_index];

                // Swapping only when the partner index is larger exchanges each pair exactly once.
                if (upper > base_index)
                {
                    xr = data_r[base_index];
                    xi = data_i[base_index];
                    data_r[base_index] = data_r[upper];
                    data_i[base_index] = data_i[upper];
                    data_r[upper] = xr;
                    data_i[upper] = xi;
                }
            }

            // Scaling by 1/N shrinks every bin equally, so it does not change which bin peaks.
            var normalization = (float)1 / fftLength;
            for (upper = 0; upper < fftLength; ++upper)
            {
                data_r[upper] *= normalization;
                data_i[upper] *= normalization;
            }
        }

        private Task PrepareData()
        {
            for (int i = 0; i < freq_.Length; ++i)
            {
                freq_[i] = sampleRate_ * i / (float)freq_.Length;
            }

            for (int i = 0; i < window_.Length; ++i)
            {
                window_[i] = (float)(0.5 * (1 - Math.Cos(2 * Math.PI * i / (window_.Length - 1))));
            }
            // Second-order low-pass at 330 Hz; the coefficients go into a1x_ and a2y_.
            CalcParam(sampleRate_, 330, a1x_, a2y_);

            for (int i = bits_.Length - 1; i >= 0; --i)
            {
                int n = 0;
                for (int j = 0; j < fftBits_; ++j)
                {
                    n *= 2;
                    // Bit j of i becomes bit fftBits-1-j of n. With 3 bits, 1 (001) becomes 4
                    // (100) and 6 (110) becomes 3 (011).
                    if ((i & (1 << j)) != 0)
                    {
                        n += 1;
                    }
                }
                bits_[i] = n;
            }

            return Task.FromResult(0);
        }

        private void CalcParam(int sampleRate, float lowPassFreq,
            float[] ax, float[] ay)
        {
            double a0;

            double phis = 2 * Math.PI * lowPassFreq / sampleRate;
            double cosPhis = Math.Cos(phis);
            // This is sin(phi)/(2Q) with Q = 1/√2, the maximally flat response. At 44100 Hz, phi
            // is about 0.047 rad.
            double sinPhis_2X2 = Math.Sin(phis) / 2d * Math.Sqrt(2);
            a0 = (1 + sinPhis_2X2);

            ax[0] = (float)(-2 * cosPhis / a0);
            ax[1] = (float)((1 - sinPhis_2X2) / a0);

            ay[0] = (float)((1 - cosPhis) / 2 / a0);
            ay[1] = (float)((1 - cosPhis) / a0);
            ay[2] = ay[0];
        }
    }
}
