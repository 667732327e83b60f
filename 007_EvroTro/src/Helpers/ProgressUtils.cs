using System;

namespace EvroTro.Helpers
{
    /// <summary>
    /// Progress helper: passes a step's own 0..1 progress on to progress as a share of the whole
    /// (multiplierOfProgressComputeValue + value * its range), works out the sweep of the 260-degree
    /// progress ring, and scales design sizes (1080 x 1920) to the device surface set by setDevice.
    /// </summary>
    public class ProgressUtils : IProgress<double>
    {
        const float DesignHeight = 1920f;
        const float DesignWidth = 1080f;
        const double RingSweep = 260;

        float deviceHeight = DesignHeight;
        float deviceWidth = DesignWidth;

        public IProgress<double> progress;

        /// <summary>
        /// Range of the whole a step covers; configMaxProgressCompute, when set, overrides it.
        /// </summary>
        public double maxProgressCompute = 1;

        /// <summary>
        /// Share of the whole already done before this step.
        /// </summary>
        public double multiplierOfProgressComputeValue;

        public double configMaxProgressCompute;

        public void Report(double value)
        {
            var range = configMaxProgressCompute > 0 ? configMaxProgressCompute : maxProgressCompute;
            progress?.Report(multiplierOfProgressComputeValue + value * range);
        }

        public double getSweepAngle(int total, int done)
        {
            if (total == 0)
                return 0;
            return RingSweep * done / total;
        }

        public void setDevice(int height, int width)
        {
            deviceHeight = height;
            deviceWidth = width;
        }

        public float getFactoredHeight(int value)
        {
            return value * deviceHeight / DesignHeight;
        }

        public float getFactoredWidth(int value)
        {
            return value * deviceWidth / DesignWidth;
        }
    }
}
