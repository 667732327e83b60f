using System;

namespace EvroTro.Services.LoessInterpolator
{
    /// <summary>
    /// Mutable struct: modifying a copy from a collection or property leaves the original
    /// unchanged; default has zero time and frequency.
    /// </summary>
    public struct WavePoint
    {
        /// <summary>
        /// Gets or sets the time.
        /// </summary>
        /// <value>The time.</value>
        public TimeSpan Time { get; set; }


        /// <summary>
        /// Gets or sets the frequency.
        /// </summary>
        /// <value>The frequency.</value>
        public int Frequency { get; set; }
    }
}
