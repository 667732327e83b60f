/*
 * Computes a LOESS-style smoothed Frequency value at the last point of a WavePoint sequence, using
 * Time in seconds as x. For each point, smooth fits a weighted straight line over a window of
 * bandwidthInPoints neighbouring points, which updateBounds slides forward. Each neighbour is
 * weighted by tricubic distance times a per-point robustness weight. After each pass, points with
 * large residuals are down-weighted and the fit is repeated up to RobustnessIterations extra
 * times. Bandwidth and RobustnessIterations are public fields that the constructors fill.
 */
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

  /// <summary>
  /// Both parameters are validated, and the first failing check throws before the later field is
  /// set. A bandwidth of exactly 0 or 1 is accepted.
  /// </summary>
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
    int n = seq.Count;
    if (n == 0)
    {
      throw new Exception("seq is empty");
    }
    // One or two points are too few for a window fit, so a raw frequency is returned: the only
    // point, or the second (last) one.
    if (n == 1)
    {
      return seq[0].Frequency;
    }
    if (n == 2)
    {
      return seq[1].Frequency;
    }
    // The window holds a fraction of the points but never fewer than 2; for example 0.3 × 10 = 3
    // points, while 0.3 × 5 truncates to 1 and is raised to 2.
    int bandwidthInPoints = Math.Max(2, (int)(Bandwidth * n));
    double[] fitted = new double[n];
    double[] residuals = new double[n];
    double[] sortedResiduals = new double[n];
    double[] robustnessWeights = new double[n];
    // All weights start at 1, so the first pass is an ordinary tricubic-weighted fit.
    for (int i = 0; i < robustnessWeights.Length; i++)
    {
      robustnessWeights[i] = 1.0;
    }
    for (int iteration = 0; iteration <= RobustnessIterations; iteration++)
    {
      // The window restarts at the first bandwidthInPoints points on every pass and only moves
      // right while i advances.
      int[] bounds = new int[2] { 0, bandwidthInPoints - 1 };
      for (int i = 0; i < n; i++)
      {
        double x = seq[i].Time.TotalSeconds;
        updateBounds(seq, i, bounds);
        int left = bounds[0];
        int right = bounds[1];
        double leftDistance = seq[i].Time.TotalSeconds - seq[left].Time.TotalSeconds;
        int farthest;
        // The window end farther in time from x is chosen; on a tie the right end is used.
        if (leftDistance > seq[right].Time.TotalSeconds - seq[i].Time.TotalSeconds)
        {
          farthest = left;
        }
        else
        {
          farthest = right;
        }
        double sumWeights = 0.0;
        double sumWeightedX = 0.0;
        double sumWeightedXSquared = 0.0;
        double sumWeightedY = 0.0;
        double sumWeightedXY = 0.0;
        // Scales distances so the farthest window point maps to 1, where tricubic gives weight 0.
        double distanceScale = Math.Abs(1.0 / (seq[farthest].Time.TotalSeconds - x));
        for (int j = left; j <= right; j++)
        {
          double xj = seq[j].Time.TotalSeconds;
          int frequency = seq[j].Frequency;
          double distance;
          if (j < i)
          {
            distance = x - xj;
          }
          else
          {
            distance = xj - x;
          }
          double weight = tricubic(distance * distanceScale) * robustnessWeights[j];
          double weightedX = xj * weight;
          sumWeights += weight;
          sumWeightedX += weightedX;
          sumWeightedXSquared += xj * weightedX;
          sumWeightedY += frequency * weight;
          sumWeightedXY += frequency * weightedX;
        }
        double meanX = sumWeightedX / sumWeights;
        double meanY = sumWeightedY / sumWeights;
        double meanXY = sumWeightedXY / sumWeights;
        double meanXSquared = sumWeightedXSquared / sumWeights;
        double slope;
        // Zero weighted variance in x, such as all weighted points sharing one time, gives a flat
        // line at the weighted mean frequency.
        if (meanXSquared == meanX * meanX)
        {
          slope = 0.0;
        }
        else
        {
          slope = (meanXY - meanX * meanY) / (meanXSquared - meanX * meanX);
        }
        double intercept = meanY - slope * meanX;
        fitted[i] = slope * x + intercept;
        residuals[i] = Math.Abs(seq[i].Frequency - fitted[i]);
      }
      // The last pass produces the final fit, so no new weights are computed after it.
      if (iteration == RobustnessIterations)
      {
        break;
      }
      Array.Copy(residuals, sortedResiduals, n);
      Array.Sort(sortedResiduals);
      // Index n/2 takes the upper middle element for even n, for example index 2 of 4.
      double medianResidual = sortedResiduals[n / 2];
      // A zero median would make every scaled residual infinite or undefined, so iteration stops
      // with the current fit.
      if (medianResidual == 0.0)
      {
        break;
      }
      for (int i = 0; i < n; i++)
      {
        double scaledResidual = residuals[i] / (6.0 * medianResidual);
        if (scaledResidual >= 1.0)
        {
          robustnessWeights[i] = 0.0;
        }
        else
        {
          // Bisquare weighting: with a median of 2 and a residual of 6, the scaled value is 0.5,
          // giving (1 − 0.25)² = 0.5625; residuals of at least 6 medians get weight 0.
          robustnessWeights[i] = Math.Pow(1.0 - scaledResidual * scaledResidual, 2.0);
        }
      }
    }
    // Only the fitted value at the final point is returned, although every point was fitted so the
    // residuals could be computed.
    return Enumerable.Last(fitted);
  }

  /// <summary>
  /// Moves both bounds right by one step at most per call, keeping the window width fixed, when
  /// either distance comparison holds. Both comparisons rely on neighbouring Time values.
  /// </summary>
  private static void updateBounds(IList<WavePoint> xval, int index, int[] bounds)
  {
    int left = bounds[0];
    int right = bounds[1];
    if (left != 0)
    {
      double distanceBeforeLeft = xval[index].Time.TotalSeconds - xval[left - 1].Time.TotalSeconds;
      if (distanceBeforeLeft < xval[right].Time.TotalSeconds - xval[index].Time.TotalSeconds)
      {
        bounds[0]++;
        bounds[1]++;
        return;
      }
    }
    if (right < xval.Count - 1)
    {
      double afterRightTime = xval[right + 1].Time.TotalSeconds;
      double distanceToLeft = xval[index].Time.TotalSeconds - xval[left].Time.TotalSeconds;
      if (afterRightTime - xval[index].Time.TotalSeconds < distanceToLeft)
      {
        bounds[0]++;
        bounds[1]++;
      }
    }
  }

  /// <summary>
  /// Returns (1 − |x|³)³, which is 1 at 0 and 0 at |x| = 1; for example, 0.5 gives 0.875³ ≈ 0.67.
  /// </summary>
  private static double tricubic(double x)
  {
    double absX = Math.Abs(x);
    double oneMinusCube = 1.0 - absX * absX * absX;
    return oneMinusCube * oneMinusCube * oneMinusCube;
  }

  /// <summary>
  /// Throws on the first infinite or NaN entry, with a message naming whether it was an x or a y
  /// value.
  /// </summary>
  private static void checkAllFiniteReal(double[] values, bool isForX)
  {
    for (int i = 0; i < values.Length; i++)
    {
      double value = values[i];
      if (double.IsInfinity(value) || double.IsNaN(value))
      {
        throw new Exception(String.Format(isForX ? "non-finite x value at {0:D}" : "non-finite y value at {0:D}", i, value));
      }
    }
  }

  /// <summary>
  /// Each element is compared with its predecessor, so equal or decreasing neighbours throw with
  /// both indices and values.
  /// </summary>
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
