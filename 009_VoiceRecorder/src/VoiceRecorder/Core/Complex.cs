/*
 * A complex number stored as a value type with public real and imaginary fields. It supplies the
 * arithmetic FFT code needs: sum, difference, product, the complex exponential and the squared
 * magnitude.
 */
using System;

namespace VoiceRecorder.Core
{
    /// <summary>
    /// Complex number used by FftAlgorithm.
    /// </summary>
    public struct Complex
    {
        public double Re;
        public double Im;

        public Complex(double re)
            : this(re, 0)
        {
        }

        public Complex(double re, double im)
        {
            Re = re;
            Im = im;
        }

        /// <summary>
        /// Uses Euler's formula, e^(a+bi) = e^a(cos b + i sin b), so (0, π) gives about (-1, 0).
        /// </summary>
        public Complex Exp()
        {
            double magnitude = Math.Exp(Re);
            return new Complex(magnitude * Math.Cos(Im), magnitude * Math.Sin(Im));
        }

        /// <summary>
        /// Squared magnitude, with no square root: (3, 4) gives 25.
        /// </summary>
        public double NormSquared()
        {
            return Re * Re + Im * Im;
        }

        public static Complex operator +(Complex a, Complex b)
        {
            return new Complex(a.Re + b.Re, a.Im + b.Im);
        }

        public static Complex operator -(Complex a, Complex b)
        {
            return new Complex(a.Re - b.Re, a.Im - b.Im);
        }

        public static Complex operator *(Complex a, Complex b)
        {
            return new Complex(a.Re * b.Re - a.Im * b.Im, a.Re * b.Im + a.Im * b.Re);
        }
    }
}
