/*
 * Runs a FormDerivedView from the command line without a message loop. The first four arguments go
 * into the principal, interest, months and payment boxes, the view is asked for its parameters,
 * and the result and all five boxes are printed. If parsing succeeds and a fifth argument is
 * given, that value is put into the slot the view chose as target and pushed back through the
 * view's notify handler, and the boxes are printed again.
 */
using System;
using System.Windows.Forms;
using M_C_V;

namespace MortgageExample
{
    /// <summary>
    /// A caller's part: hands five text boxes to a FormDerivedView, reads the parameters from it and
    /// notifies it of a result that the caller worked out itself.
    /// Usage: MortgageExample principal interest months payment [result]
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.WriteLine("Usage: MortgageExample principal interest months payment [result]");
                return 1;
            }
            Form form = new Form();
            TextBox[] boxes = new TextBox[5];
            for (int i = 0; i < boxes.Length; ++i)
            {
                boxes[i] = new TextBox();
                form.Controls.Add(boxes[i]);
            }
            FormDerivedView view = new FormDerivedView(boxes[0], boxes[1], boxes[2], boxes[3], boxes[4]);
            // Only the first four boxes take arguments; the fifth is the message box that the view
            // writes to.
            for (int i = 0; i < 4; ++i)
                boxes[i].Text = args[i];

            Mortgage.ParametersBoolStruct state = view.GetParameters();
            Console.WriteLine("IsSuccess: " + state.IsSuccess);
            Console.WriteLine("Target: " + state.Parameters.Target);
            Print(boxes);

            if (state.IsSuccess && args.Length > 4)
            {
                Mortgage.Parameters p = state.Parameters;
                double[] values = { p.Principal, p.Interest, p.Months, p.Payment };
                // Target is used as an index into this array, so this relies on the targets
                // numbering principal, interest, months and payment from zero; if months was
                // entered as 0, args[4] replaces the months value.
                values[p.Target] = Double.Parse(args[4]);
                Mortgage.Calculation calculation = new Mortgage.Calculation(values[0], values[1], (int)values[2], values[3], p.Target, "Calculated.");
                // The form stands in as the event sender.
                view.GetNotifyHandler()(form, new Mortgage.MortgageEventArgs(calculation));
                Print(boxes);
            }
            return 0;
        }

        private static void Print(TextBox[] boxes)
        {
            string[] names = { "Principal", "Interest", "Months", "Payment", "Message" };
            for (int i = 0; i < boxes.Length; ++i)
                Console.WriteLine(names[i] + ": " + boxes[i].Text);
        }
    }
}
