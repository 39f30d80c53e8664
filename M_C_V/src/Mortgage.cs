/*
 * Shared vocabulary for the mortgage calculator: Mortgage cannot be instantiated and only nests
 * index constants, data carriers, the notification delegate and the calculate, notify and update
 * interfaces. PRINCIPAL to PAYMENT (0 to 3) index the four-value arrays used by Calculation and by
 * the view's input checks, and INVALID marks no solved field. Parameters carry input toward an
 * ICalculate, whose Calculation result travels inside MortgageEventArgs to NotifyHandler
 * subscribers.
 */
using System;

namespace M_C_V
{
    public abstract class Mortgage
    {
        /// <summary>
        /// Sits below 0 so range checks of the form target &gt;= PRINCIPAL &amp;&amp; target &lt;=
        /// PAYMENT reject it.
        /// </summary>
        public const int INVALID = -1;
        public const int PRINCIPAL = 0;
        public const int INTEREST = 1;
        public const int MONTHS = 2;
        public const int PAYMENT = 3;

        protected Mortgage() { }

        /// <summary>
        /// Pairs Parameters with a success flag, a message and a source name; null strings are
        /// stored as "" so readers need no null checks.
        /// </summary>
        public struct ParametersBoolStruct
        {
            public readonly bool IsSuccess;
            public readonly string Message;
            public readonly string Source;
            public readonly Parameters Parameters;

            public ParametersBoolStruct(bool isSuccess, string message, string source, Parameters parameters)
            {
                if (message == null) message = "";
                if (source == null) source = "";
                this.IsSuccess = isSuccess;
                this.Message = message;
                this.Source = source;
                this.Parameters = parameters;
            }

            public bool B { get { return this.IsSuccess; } }
        }
        public struct Calculation
        {
            /// <summary>
            /// Four values in PRINCIPAL to PAYMENT order; months is held as a double and cast back
            /// to int on read, dropping any fraction.
            /// </summary>
            private double[] arrayDb;
            private int target; // 0=Principal, 1=Interest, 2=Months, 3=Payment
            private string message;

            public Calculation(double principal, double interest, int months, double payment, int target, string message)
            {
                arrayDb = new double[4];
                this.target = target;
                this.message = message;
                arrayDb[PRINCIPAL] = principal;
                arrayDb[INTEREST] = interest;
                arrayDb[MONTHS] = months;
                arrayDb[PAYMENT] = payment;
            }
            /// <summary>
            /// Valid only when the four values do not sum to zero and target names one of the four
            /// fields; for example (0, 0, 0, 0, INVALID, "") fails on the sum.
            /// </summary>
            public bool IsValid()
            {
                double sum = this.arrayDb[PRINCIPAL] + this.arrayDb[INTEREST] + this.arrayDb[MONTHS] + this.arrayDb[PAYMENT];
                if (sum == 0)
                    return false;
                return (target >= PRINCIPAL && target <= PAYMENT);
            }

            /// <summary>
            /// Value at the target index, such as the payment when target is PAYMENT; 0 when
            /// invalid.
            /// </summary>
            public double Result
            { get { return IsValid() ? arrayDb[target] : 0; } }

            public int Target
            { get { return this.target; } }

            public string Message
            { get { return this.message; } }

            /// <summary>
            /// Like the other value getters, yields 0 for an invalid calculation rather than the
            /// stored value.
            /// </summary>
            public double Principal
            { get { return IsValid() ? this.arrayDb[PRINCIPAL] : 0; } }

            public double Interest
            { get { return IsValid() ? this.arrayDb[INTEREST] : 0; } }

            public int Months
            { get { return IsValid() ? (int)this.arrayDb[MONTHS] : 0; } }

            public double Payment
            { get { return IsValid() ? this.arrayDb[PAYMENT] : 0; } }
        }

        public delegate void NotifyHandler(object source, MortgageEventArgs args);
        public struct Parameters
        {
            // these variable are "readonly" after parameter constructed.
            public readonly double Principal;
            public readonly double Interest;
            public readonly int Months;
            public readonly double Payment;
            public readonly int Target; // Note Mortgage.INVALID (constant value=-1) used for none of the parameters and two or more parameters set.
            public Parameters(double principal, double interest, int months, double payment, int target)
            {
                this.Principal = principal;
                this.Interest = interest;
                this.Months = months;
                this.Payment = payment;
                this.Target = Mortgage.INVALID;
                // Check if target is out of range.
                if (target >= Mortgage.PRINCIPAL && target <= Mortgage.PAYMENT)
                {
                    this.Target = target;
                }
                else
                {
                    this.Target = Mortgage.INVALID;
                }

            }
        }

        /// <summary>
        /// Carries one Calculation to NotifyHandler subscribers such as the form view's handler.
        /// </summary>
        public class MortgageEventArgs : System.EventArgs
        {
            public readonly Calculation calculation;
            public MortgageEventArgs(Calculation calculation)
            {
                this.calculation = calculation;
            }
        }

        public interface ICalculate
        {
            Calculation Calculate(Parameters mp);
        }

        public interface INotify
        {
            bool Notify(Mortgage.Calculation mc);
        }

        public interface IUpdate
        {
            bool Update(Mortgage.Parameters mp);
        }
    }
}
