/*
 * Solves a four-equation system on [0, 1] with step 0.005 and checks y2 at t = 1 against exp(5·sin
 * 1) within 1e-10. It also checks that the last progress report is 100, then solves again with
 * cancellation pending and expects only the initial point.
 */
using System.ComponentModel;
using NumericalData.DifferentialEquations.Data;
using NumericalData.DifferentialEquations.Methods;
using Xunit;

namespace NumericalData.Tests;

public class SevenOrderFelbergMethodTests
{
    [Fact]
    public void SolvesProgramSystemReportsProgressAndStopsOnCancel()
    {
        var equations = new List<string> { "2*t*y1*y4", "10*t*(y1^5)*y4", "2*t*y4", "-2*t*(y3 - 1)" };
        var container = new CauchyProblemContainer(equations, new List<double> { 1, 1, 1, 1 }, 0, 1);
        var method = new SevenOrderFelbergMethod(container);
        var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
        var progress = -1;
        worker.ProgressChanged += (_, e) => progress = e.ProgressPercentage;

        var answer = method.AsyncSolve(0.005, worker);

        Assert.Equal(Math.Exp(5 * Math.Sin(1)), answer.OdeValues[^1].Y[1], 1e-10);
        Assert.Equal(100, progress);
        // Sets CancellationPending, which the solver checks before each step.
        worker.CancelAsync();
        Assert.Single(method.AsyncSolve(0.005, worker).OdeValues);
    }
}
