/*
 * Holds an initial-value problem on [A, B] and evaluates its right-hand sides, which Flee compiles
 * against one shared context whose t and y1..yn are overwritten by each Evaluate call.
 */
using Flee.PublicTypes;

namespace NumericalData.DifferentialEquations.Data;

public class CauchyProblemContainer
{
    private readonly ExpressionContext _context = new();
    private readonly List<IGenericExpression<double>> _equations;

    public CauchyProblemContainer(List<string> equations, List<double> data, double a, double b)
    {
        Data = data.ToArray();
        A = a;
        B = b;
        // Defines t and y1..yn before compiling so the expressions can resolve them; _equations is
        // still null here, so this call returns null.
        Evaluate(a, Data);
        _equations = equations.Select(_context.CompileGeneric<double>).ToList();
    }

    public double[] Data { get; }
    public double A { get; }
    public double B { get; }

    public double[] Evaluate(double t, double[] y)
    {
        _context.Variables["t"] = t;
        for (var i = 0; i < y.Length; i++)
            _context.Variables["y" + (i + 1)] = y[i];
        return _equations?.Select(e => e.Evaluate()).ToArray();
    }
}
