/*
 * Solves a four-equation initial value problem on the interval from 0 to 1 on a BackgroundWorker,
 * printing progress reports and then comparing one computed y1 value with a closed-form value.
 * Main stores the problem container and the method object in static fields, which the DoWork
 * handler reads. Because of that, both fields must be set before RunWorkerAsync starts the work.
 * The completed handler keeps the result in _answer.
 */
using System;
using System.Collections.Generic;
using NumericalData.DifferentialEquations.Data;
using System.ComponentModel;
using NumericalData.DifferentialEquations.Methods;

namespace TestNMConsole
{
    class Program
    {
        private static CauchyProblemContainer _container;
        private static SevenOrderFelbergMethod _method;
        private static ODEAnswer _answer;


        static void Main(string[] args)
        {
            // dy/dt = f(t,y)
            // y1' = y4 * y1 * 2 * t
            // y2' = 10 * t * (y1 ^ 5) * y4
            // y3' = 2 * t * y4
            // y4' = -2 * t * (y3 - 1)
            // starting at t = 0 from the initial condition y = 1

            var equations = new List<string>{"2*t*y1*y4", 
                                             "10*t*(y1^5)*y4", 
                                             "2*t*y4", 
                                             "-2*t*(y3 - 1)"};

            // The step travels as the worker argument and is unboxed with (double) in DoWork, so
            // it must stay a double; a boxed int would throw InvalidCastException.
            var step = 0.005;

            // Initial values for y1 to y4 at t = a, in the same order as the equations.
            var data = new List<double> {1.0,1.0,1.0,1.0};

            
            double a = 0;
            double b = 1;

            _container = new CauchyProblemContainer(equations, data, a, b);
            _method = new SevenOrderFelbergMethod(_container);


            BackgroundWorker worker = new BackgroundWorker();

            try
            {
                worker.WorkerReportsProgress = true;
                worker.WorkerSupportsCancellation = true;

                worker.DoWork += worker_DoWork;
                worker.RunWorkerCompleted += worker_RunWorkerCompleted;
                worker.ProgressChanged += worker_ProgressChanged;

                worker.RunWorkerAsync(step);

                // The first Enter requests cancellation, and the second keeps the process alive
                // until the user exits.
                Console.ReadLine();
                worker.CancelAsync();

                Console.ReadLine();
            }
            finally
            {
                worker.Dispose();
            }
        }

        static void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Console.WriteLine("Progress: {0}, current step: {1}", e.ProgressPercentage, e.UserState);
        }

        static void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _answer = (ODEAnswer)e.Result;

            // Reads the sixth stored point, not the last one, so the answer must hold at least six
            // entries.
            var last = _answer.OdeValues[5].T;
            var gotY1 = _answer.OdeValues[5].Y[0];

            var realY1 = RealY1(last);
            Console.WriteLine("got {0}, real {1}", gotY1, realY1);
            Console.ReadLine();
        }

        static void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = _method.AsyncSolve((double)e.Argument, (BackgroundWorker)sender);
        }

        /// <summary>
        /// Closed form for y1; at t = 0 it gives exp(sin 0) = 1, which matches the initial value.
        /// </summary>
        private static double RealY1(double t)
        {
            return Math.Exp(Math.Sin(Math.Pow(t, 2.0)));
        }
    }
}
