/*
 * Integrates the container's system from A to B with an explicit 11-stage Runge–Kutta scheme,
 * recording each point and reporting progress through the BackgroundWorker until B is reached or
 * cancellation is requested.
 */
using System.ComponentModel;
using NumericalData.DifferentialEquations.Data;

namespace NumericalData.DifferentialEquations.Methods;

public class SevenOrderFelbergMethod
{
    /// <summary>
    /// Row i holds stage i's coefficients against the earlier slopes, and its sum is that stage's
    /// time offset as a fraction of h.
    /// </summary>
    private static readonly double[][] _stages =
    {
        new double[0],
        new[] { 2/27d },
        new[] { 1/36d, 1/12d },
        new[] { 1/24d, 0, 1/8d },
        new[] { 5/12d, 0, -25/16d, 25/16d },
        new[] { 1/20d, 0, 0, 1/4d, 1/5d },
        new[] { -25/108d, 0, 0, 125/108d, -65/27d, 125/54d },
        new[] { 31/300d, 0, 0, 0, 61/225d, -2/9d, 13/900d },
        new[] { 2d, 0, 0, -53/6d, 704/45d, -107/9d, 67/90d, 3 },
        new[] { -91/108d, 0, 0, 23/108d, -976/135d, 311/54d, -19/60d, 17/6d, -1/12d },
        new[] { 2383/4100d, 0, 0, -341/164d, 4496/1025d, -301/82d, 2133/4100d, 45/82d, 45/164d, 18/41d }
    };

    private static readonly double[] _weights = { 41/840d, 0, 0, 0, 0, 34/105d, 9/35d, 9/35d, 9/280d, 9/280d, 41/840d };

    private readonly CauchyProblemContainer _container;

    public SevenOrderFelbergMethod(CauchyProblemContainer container)
    {
        _container = container;
    }

    public ODEAnswer AsyncSolve(double step, BackgroundWorker worker)
    {
        double a = _container.A, b = _container.B, t = a;
        var y = _container.Data;
        var answer = new ODEAnswer();
        answer.OdeValues.Add((t, y));
        // The 1e-9 tolerance stops round-off from adding an extra step: step 0.3 on [0, 1] gives
        // ceil(3.33) = 4 steps, and the last one is 0.1 long so it lands on B.
        var n = Math.Ceiling((b - a) / step - 1e-9);
        for (var i = 1; i <= n && !worker.CancellationPending; i++)
        {
            var next = i < n ? a + i * step : b;
            var h = next - t;
            var k = new List<double[]>();
            foreach (var row in _stages)
                k.Add(_container.Evaluate(t + h * row.Sum(), Combine(y, h, row, k)));
            y = Combine(y, h, _weights, k);
            t = next;
            answer.OdeValues.Add((t, y));
            worker.ReportProgress((int)(100 * (t - a) / (b - a)), t);
        }
        return answer;
    }

    private static double[] Combine(double[] y, double h, double[] weights, List<double[]> k)
    {
        // Returns y + h·Σ w_j·k_j[i] as a new array; each stage row is as long as k is so far, so
        // the empty first row returns y itself.
        return y.Select((v, i) => v + h * weights.Select((w, j) => w * k[j][i]).Sum()).ToArray();
    }
}
