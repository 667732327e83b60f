using System;
using System.Collections.Generic;
using System.Linq;

namespace EvroTro.Services.LoessInterpolator
{

public class LoessInterpolator
{
  public static double DEFAULT_BANDWIDTH = 0.3;

  public static int DEFAULT_ROBUSTNESS_ITERS = 2;

  public double Bandwidth;

  public int RobustnessIterations;

  public LoessInterpolator()
  {
    this.Bandwidth = DEFAULT_BANDWIDTH;
    this.RobustnessIterations = DEFAULT_ROBUSTNESS_ITERS;
  }

  public LoessInterpolator(double bandwidth, int robustnessIterations)
  {
    if (bandwidth < 0.0 || bandwidth > 1.0)
    {
      throw new Exception(String.Format("smoothingParam must be between 0 and 1 (inclusive) got: {0}", bandwidth));
    }
    this.Bandwidth = bandwidth;
    if (robustnessIterations < 0)
    {
      throw new Exception(String.Format("robustnessIters must be greater than or equal to 0 got: {0:D}", robustnessIterations));
    }
    this.RobustnessIterations = robustnessIterations;
  }

  public double smooth(IList<WavePoint> seq)
  {
    int num = seq.Count;
    if (num == 0)
    {
      throw new Exception("seq is empty");
    }
    int i;
    WavePoint wavePoint;
    // With one or two readings no fit is made, and the last reading's frequency is returned.
    if (num == 1)
    {
      wavePoint = seq[0];
      return wavePoint.Frequency;
    }
    if (num == 2)
    {
      wavePoint = seq[1];
      return wavePoint.Frequency;
    }
    int j;
    double num2;
    TimeSpan time;
    int k;
    // Window size is truncated: bandwidth 0.3 over 10 readings gives 3 points.
    int bandwidthInPoints = Math.Max(2, (int)(Bandwidth * num));
    double[] array = new double[num];
    double[] array2 = new double[num];
    double[] array3 = new double[num];
    double[] array4 = new double[num];
    for (int i1 = 0; i1 < array4.Length; i1++)
    {
      // Every reading starts with full robustness weight.
      array4[i1] = 1.0;
      continue;
    }
    int robustnessIterations;
    // Runs RobustnessIterations + 1 fits; zero means one fit with plain distance weights.
    for (robustnessIterations = 0; robustnessIterations <= RobustnessIterations; robustnessIterations++)
    {
      // The window restarts at the first bandwidthInPoints readings on every pass and slides
      // forward as i advances.
      int[] array5 = new int[2] { 0, bandwidthInPoints - 1 };
      for (i = 0; i < num; i++)
      {
        wavePoint = seq[i];
        time = wavePoint.Time;
        double totalSeconds = time.TotalSeconds;
        updateBounds(seq, i, array5);
        int num4 = array5[0];
        int num5 = array5[1];
        wavePoint = seq[i];
        time = wavePoint.Time;
        double totalSeconds2 = time.TotalSeconds;
        wavePoint = seq[num4];
        time = wavePoint.Time;
        double num6 = totalSeconds2 - time.TotalSeconds;
        wavePoint = seq[num5];
        time = wavePoint.Time;
        double totalSeconds3 = time.TotalSeconds;
        wavePoint = seq[i];
        time = wavePoint.Time;
        int num7;
        if (num6 > totalSeconds3 - time.TotalSeconds)
        {
          num7 = num4;
        }
        else
        {
          num7 = num5;
        }
        num2 = 0.0;
        double num8 = 0.0;
        double num9 = 0.0;
        double num10 = 0.0;
        double num11 = 0.0;
        double num12 = 1.0;
        wavePoint = seq[num7];
        time = wavePoint.Time;
        // Inverse distance to the farther window edge. Distances then scale to at most 1, so the
        // farthest reading in the window gets tricube weight 0.
        double value = num12 / (time.TotalSeconds - totalSeconds);
        value = Math.Abs(value);
        for (j = num4; j <= num5; j++)
        {
          wavePoint = seq[j];
          time = wavePoint.Time;
          double totalSeconds4 = time.TotalSeconds;
          wavePoint = seq[j];
          int frequency = wavePoint.Frequency;
          double value2;
          if (j < i)
          {
            value2 = totalSeconds - totalSeconds4;
          }
          else
          {
            value2 = totalSeconds4 - totalSeconds;
          }
          double num13 = tricubic(value2 * value) * array4[j];
          double num14 = totalSeconds4 * num13;
          num2 += num13;
          num8 += num14;
          num9 += totalSeconds4 * num14;
          num10 += frequency * num13;
          num11 += frequency * num14;
        }
        double num15 = num8 / num2;
        double num16 = num10 / num2;
        double num17 = num11 / num2;
        double num18 = num9 / num2;
        double num19;
        // When the weighted variance of time is zero, no slope can be fitted. A slope of 0 makes
        // the fit the weighted mean frequency.
        if (num18 == num15 * num15)
        {
          num19 = 0.0;
        }
        else
        {
          num19 = (num17 - num15 * num16) / (num18 - num15 * num15);
        }
        double num20 = num16 - num19 * num15;
        array[i] = num19 * totalSeconds + num20;
        double[] array6 = array2;
        int num21 = i;
        wavePoint = seq[i];
        array6[num21] = Math.Abs(wavePoint.Frequency - array[i]);
      }
      // The last pass only needs the fit, so robustness weights are not recomputed.
      if (robustnessIterations == RobustnessIterations)
      {
        break;
      }
      Array.Copy(array2, array3, num);
      Array.Sort(array3);
      // Median residual, the upper middle one for an even count. If it is zero, at least half the
      // readings fit exactly, and reweighting would divide by zero.
      double num22 = array3[num / 2];
      if (num22 == 0.0)
      {
        break;
      }
      for (k = 0; k < num; k++)
      {
        // Bisquare robustness weight: a residual of six median residuals or more gets weight 0.
        // Example: median 2 and residual 6 give 6/12 = 0.5, so the weight is (1 - 0.25)^2 =
        // 0.5625.
        double num23 = array2[k] / (6.0 * num22);
        if (num23 >= 1.0)
        {
          array4[k] = 0.0;
        }
        else
        {
          array4[k] = Math.Pow(1.0 - num23 * num23, 2.0);
        }
      }
    }
    // Every reading is fitted to get the residuals, but only the latest smoothed value is
    // returned.
    return Enumerable.Last(array);
  }

  /// <summary>
  /// Shifts both bounds right by one together, so the window keeps its width and never moves left.
  /// </summary>
  private static void updateBounds(IList<WavePoint> xval, int index, int[] bounds)
  {
    int i = bounds[0];
    int j = bounds[1];
    if (i != 0)
    {
      WavePoint wavePoint = xval[index];
      TimeSpan time = wavePoint.Time;
      double totalSeconds = time.TotalSeconds;
      WavePoint wavePoint2 = xval[i - 1];
      time = wavePoint2.Time;
      double num = totalSeconds - time.TotalSeconds;
      WavePoint wavePoint3 = xval[j];
      time = wavePoint3.Time;
      double totalSeconds2 = time.TotalSeconds;
      WavePoint wavePoint4 = xval[index];
      time = wavePoint4.Time;
      if (num < totalSeconds2 - time.TotalSeconds)
      {
        bounds[0]++;
        bounds[1]++;
        return;
      }
    }
    if (j < xval.Count - 1)
    {
      WavePoint wavePoint5 = xval[j + 1];
      TimeSpan time2 = wavePoint5.Time;
      double totalSeconds3 = time2.TotalSeconds;
      WavePoint wavePoint6 = xval[index];
      time2 = wavePoint6.Time;
      double totalSeconds4 = time2.TotalSeconds;
      WavePoint wavePoint7 = xval[i];
      double num2 = totalSeconds4 - wavePoint7.Time.TotalSeconds;
      WavePoint wavePoint8 = xval[index];
      time2 = wavePoint8.Time;
      if (totalSeconds3 - time2.TotalSeconds < num2)
      {
        bounds[0]++;
        bounds[1]++;
      }
    }
  }

  private static double tricubic(double x)
  {
    double val = Math.Abs(x);
    val = 1.0 - val * val * val;
    // Tricube weight (1 - |x|^3)^3 is 1 at 0 and 0 at 1; x = 0.5 gives about 0.67.
    return val * val * val;
  }

  private static void checkAllFiniteReal(double[] values, bool isForX)
  {
    for (int i = 0; i < values.Length; i++)
    {
      double num = values[i];
      if (double.IsInfinity(num) || double.IsNaN(num))
      {
        throw new Exception(String.Format(isForX ? "non-finite x value at {0:D}" : "non-finite y value at {0:D}", i, num));
      }
    }
  }

  private static void checkStrictlyIncreasing(double[] xval)
  {
    for (int i = 0; i < xval.Length; i++)
    {
      if (i >= 1 && xval[i - 1] >= xval[i])
      {
        throw new Exception(String.Format("x values must be sorted in ascending order with no duplicates got: {0:D} and {2:D}, respectively, with values: {1} and {3}", i - 1, xval[i - 1], i, xval[i]));
      }
    }
  }
}

}
