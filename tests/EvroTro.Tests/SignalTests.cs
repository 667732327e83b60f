/*
 * Checks two signal helpers without the app or the server. LoessInterpolator.smooth turns a list
 * of time-and-frequency points into a single value near their trend. FrequencyResolver finds the
 * pitch of a block of audio samples.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvroTro.Services.FrequencyResolver;
using EvroTro.Services.LoessInterpolator;
using Xunit;

namespace EvroTro.Tests
{
    public class SignalTests
    {
        [Fact]
        public void LoessSmoothsNoisyCurveTowardsItsTrend()
        {
            // A fixed seed makes the noise, and so the result, the same on every run.
            var random = new Random(7);
            var points = Enumerable.Range(0, 100).Select(i => new WavePoint
            {
                Time = TimeSpan.FromSeconds(i * 0.1),
                Frequency = (int)(200 + 100 * i * 0.1 + (i == 99 ? 40 : random.Next(-40, 41)))
            }).ToList();
            double trend = 200 + 100 * 9.9;
            double noisy = points.Last().Frequency;

            double smoothed = new LoessInterpolator().smooth(points);

            // The trend is 1190 and the last reading is 1230, so the smoothed value must lie
            // within 20 of 1190.
            Assert.True(Math.Abs(smoothed - trend) < Math.Abs(noisy - trend) / 2, $"smoothed {smoothed}, noisy {noisy}, trend {trend}");
        }

        [Fact]
        public void LoessSmoothsThreeReadings()
        {
            var points = new[] { 200, 210, 220 }.Select((f, i) => new WavePoint { Time = TimeSpan.FromSeconds(i * 0.1), Frequency = f }).ToList();

            Assert.InRange(new LoessInterpolator().smooth(points), 200, 220);
        }

        [Fact]
        public async System.Threading.Tasks.Task FrequencyResolverFindsPitchOfSineTone()
        {
            var resolver = new FrequencyResolver();
            // The second argument matches the 1 << 13 = 8192 samples passed below, about 0.19 s of
            // audio at 44100 Hz.
            await resolver.Init(44100, 13);
            var samples = Enumerable.Range(0, 1 << 13).Select(i => (float)(0.5 * Math.Sin(2 * Math.PI * 220 * i / 44100))).ToArray();

            int pitch = resolver.FindFoundamentalFrequency(samples);

            Assert.InRange(pitch, 210, 230);
        }
    }
}
