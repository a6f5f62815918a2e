/*
 * Points (t, y) in solving order, starting with the initial condition.
 */
namespace NumericalData.DifferentialEquations.Data;

public class ODEAnswer
{
    public List<(double T, double[] Y)> OdeValues { get; } = new();
}
