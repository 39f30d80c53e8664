/*
 * WinForms view over five text boxes for a mortgage calculator in which exactly one of principal,
 * interest, months or payment is left at zero to be solved. GetParameters checks the boxes and
 * returns Parameters whose Target is the index of that single zero field. Results arrive through
 * FormView_OnNotifyEvent, handed out by GetNotifyHandler, and go to RefreshView, which writes
 * valid ones to the boxes and remembers them in lastCalculation for later Refresh calls. Reset
 * only swaps lastCalculation for the empty default, so the boxes change on the next Refresh.
 */
using System;
using System.Windows.Forms;

namespace M_C_V
{
    public class FormDerivedView : AbstractMCVView
    {
        private TextBox textBoxPrincipal;
        private TextBox textBoxInterest;
        private TextBox textBoxMonths;
        private TextBox textBoxPayment;
        private TextBox textBoxMessage;
        /// <summary>
        /// Holds defaultCalculation or the last calculation that passed IsValid in RefreshView;
        /// Refresh redraws it.
        /// </summary>
        private Mortgage.Calculation lastCalculation;
        /// <summary>
        /// Target INVALID and all-zero values make this fail IsValid, so Refresh clears the controls
        /// until a real calculation arrives.
        /// </summary>
        private readonly Mortgage.Calculation defaultCalculation = new Mortgage.Calculation(0, 0, 0, 0, Mortgage.INVALID, "");

        public FormDerivedView(TextBox textBoxPrincipal, TextBox textBoxInterest, TextBox textBoxMonths, TextBox textBoxPayment, TextBox textBoxMessage)
        {
            this.textBoxPrincipal = textBoxPrincipal;
            this.textBoxInterest = textBoxInterest;
            this.textBoxMonths = textBoxMonths;
            this.textBoxPayment = textBoxPayment;
            this.textBoxMessage = textBoxMessage;

            // Starting from the default makes a Refresh before any result clear the boxes; payment
            // starts at "0", so it is the field solved for unless the user changes it.
            lastCalculation = defaultCalculation;
            this.textBoxPayment.Text = "0";
        }

        public Mortgage.Calculation Calculation
        { get { return this.lastCalculation; } }

        public Mortgage.ParametersBoolStruct GetParameters()
        {
            double principal = 0, interest = 0, payment = 0;
            int months = 0;
            bool inputErr = false;
            int index = Mortgage.INVALID;
            Mortgage.Parameters parameters = new Mortgage.Parameters(principal, interest, months, payment, index);
            // Failure result returned by every early exit; its Parameters carry all zeros and
            // Target INVALID.
            Mortgage.ParametersBoolStruct paramState = new Mortgage.ParametersBoolStruct(false, "Invalid Input", "FormView", parameters);
            // Slots follow the Mortgage index constants, so the position of the zero is directly
            // the Target index.
            double[] checkInput = new double[4];

            // Each field is parsed on its own so every bad entry, not just the first, is replaced
            // with "Invalid Input." in its box; a negative value is thrown into the same catch as
            // a parse failure.
            try
            {
                principal = Double.Parse(this.textBoxPrincipal.Text);
                if (principal < 0)
                    throw new Exception();
                checkInput[Mortgage.PRINCIPAL] = principal;
            }
            catch
            {
                this.textBoxPrincipal.Text = "Invalid Input.";
                inputErr = true;
            }
            try
            {
                interest = Double.Parse(this.textBoxInterest.Text);
                // Interest must also lie from 0 to 100 inclusive.
                if (interest < 0 || interest > 100)
                    throw new Exception();
                checkInput[Mortgage.INTEREST] = interest;
            }
            catch
            {
                this.textBoxInterest.Text = "Invalid Input.";
                inputErr = true;
            }
            try
            {
                months = Int32.Parse(this.textBoxMonths.Text);
                if (months < 0)
                    throw new Exception();
                checkInput[Mortgage.MONTHS] = months;
            }
            catch
            {
                this.textBoxMonths.Text = "Invalid Input.";
                inputErr = true;
            }
            try
            {
                payment = Double.Parse(this.textBoxPayment.Text);
                if (payment < 0)
                    throw new Exception();
                checkInput[Mortgage.PAYMENT] = payment;
            }
            catch
            {
                this.textBoxPayment.Text = "Invalid Input.";
                inputErr = true;
            }
            if (inputErr)
                return paramState;

            // Exactly one zero field is required, and index ends as its position: for principal
            // 200000, interest 5, months 360, payment 0, cntZero is 1 and index is 3 (PAYMENT).
            int cntZero = 0, i = 0;
            while (i < 4)
            {
                if (checkInput[i] == 0)
                {
                    ++cntZero;
                    index = i;
                }
                ++i;
            }

            if (cntZero > 1)
            {
                this.textBoxMessage.Text = "Too many zero parameters.";
                inputErr = true;
                return paramState;
            }
            else if (cntZero == 0)
            {
                this.textBoxMessage.Text = "One value must be zero.";
                inputErr = true;
                return paramState;
            }
            else
            {
                parameters = new Mortgage.Parameters(principal, interest, months, payment, index);
                return new Mortgage.ParametersBoolStruct(true, "", "FormView", parameters);
            }
        }

        public override bool Clear()
        {
            this.textBoxMessage.Text = "";
            ClearControls();
            return true;
        }

        /// <summary>
        /// With the default or any invalid calculation this clears the boxes and message and
        /// returns false.
        /// </summary>
        public override bool Refresh()
        {
            if (this.lastCalculation.IsValid())
            {
                RefreshView(lastCalculation);
                return true;
            }
            Clear();
            return false;
        }

        /// <summary>
        /// Does not touch the controls; call Refresh afterwards to clear them.
        /// </summary>
        public override bool Reset()
        {
            this.lastCalculation = this.defaultCalculation;
            return true;
        }

        /// <summary>
        /// The message box is left alone so callers can show a reason while the inputs are emptied;
        /// payment goes back to "0" as in the constructor.
        /// </summary>
        private void ClearControls()
        {
            this.textBoxPrincipal.Text = "";
            this.textBoxInterest.Text = "";
            this.textBoxMonths.Text = "";
            this.textBoxPayment.Text = "0";
            this.textBoxPrincipal.Focus();
        }

        private void RefreshView(Mortgage.Calculation calculation)
        {
            // A disabled view shows DisableMessage and drops the calculation without storing it.
            if (!Enabled)
            {
                this.textBoxMessage.Text = DisableMessage;
                ClearControls();
                return;
            }
            if (calculation.IsValid())
            {
                lastCalculation = calculation;
                this.textBoxPrincipal.Text = calculation.Principal.ToString();
                this.textBoxInterest.Text = calculation.Interest.ToString();
                this.textBoxMonths.Text = calculation.Months.ToString();
                this.textBoxPayment.Text = calculation.Payment.ToString();
                this.textBoxMessage.Text = calculation.Message.ToString();

            }
            else
            {
                // An invalid calculation still shows its message, but lastCalculation keeps its
                // earlier value.
                this.textBoxMessage.Text = calculation.Message.ToString();
                ClearControls();
            }
        }

        /// <summary>
        /// Subscriber for calculation results; the Enabled check matches the one in RefreshView, so
        /// both paths show the same disabled state.
        /// </summary>
        public void FormView_OnNotifyEvent(object source, Mortgage.MortgageEventArgs e)
        {
            if (Enabled)
            {
                RefreshView(e.calculation);
            }
            else
            {
                this.textBoxMessage.Text = DisableMessage;
                ClearControls();
            }
        }

        /// <summary>
        /// Wraps the handler so a publisher of Mortgage.NotifyHandler events can subscribe this
        /// view.
        /// </summary>
        public Mortgage.NotifyHandler GetNotifyHandler()
        {
            return new Mortgage.NotifyHandler(FormView_OnNotifyEvent);
        }
    }

}
