/*
 * Tests a FormDerivedView wired to five bare text boxes, either entering text and reading
 * GetParameters or pushing a Calculation through the notify handler and reading the boxes back.
 * Together the tests pin the view's rules: exactly one input must be zero and becomes the target,
 * bad boxes are overwritten with "Invalid Input.", and a disabled view or an invalid calculation
 * clears the inputs and shows a message, with payment left as "0".
 */
using System.Windows.Forms;
using M_C_V;
using Xunit;

namespace Tests
{
    public class MortgageViewTests
    {
        /// <summary>
        /// The boxes need no form; xUnit builds a new instance per test, so each test starts with
        /// empty boxes.
        /// </summary>
        readonly TextBox principal = new TextBox(), interest = new TextBox(), months = new TextBox(), payment = new TextBox(), message = new TextBox();
        readonly FormDerivedView view;

        public MortgageViewTests() { view = new FormDerivedView(principal, interest, months, payment, message); }

        Mortgage.ParametersBoolStruct Enter(string p, string i, string m, string pay)
        {
            principal.Text = p; interest.Text = i; months.Text = m; payment.Text = pay;
            return view.GetParameters();
        }

        void Notify(Mortgage.Calculation calculation) => view.GetNotifyHandler()(this, new Mortgage.MortgageEventArgs(calculation));

        string[] Boxes => new[] { principal.Text, interest.Text, months.Text, payment.Text, message.Text };

        /// <summary>
        /// A valid calculation whose target is the payment, used wherever a good result is needed.
        /// </summary>
        static readonly Mortgage.Calculation Good = new Mortgage.Calculation(200000, 5, 360, 1073.64, Mortgage.PAYMENT, "Done.");

        [Fact]
        public void OneZeroIsTheTarget()
        {
            Mortgage.ParametersBoolStruct state = Enter("200000", "5", "0", "1073.64");

            Assert.True(state.IsSuccess);
            Assert.Equal(Mortgage.MONTHS, state.Parameters.Target);
            Assert.Equal(200000, state.Parameters.Principal);
        }

        [Fact]
        public void BadBoxesAreMarkedAndTheInputFails()
        {
            // "abc" does not parse, and "100.5" and "-1" are refused as values; the payment "0" is
            // accepted.
            Mortgage.ParametersBoolStruct state = Enter("abc", "100.5", "-1", "0");

            Assert.False(state.IsSuccess);
            Assert.Equal(Mortgage.INVALID, state.Parameters.Target);
            // Only the three refused boxes are overwritten; the valid "0" keeps its text.
            Assert.Equal(new[] { "Invalid Input.", "Invalid Input.", "Invalid Input.", "0" }, new[] { principal.Text, interest.Text, months.Text, payment.Text });
        }

        [Theory]
        [InlineData("0", "0", "Too many zero parameters.")]
        [InlineData("360", "1073.64", "One value must be zero.")]
        public void TheNumberOfZerosMustBeOne(string monthsText, string paymentText, string expected)
        {
            Mortgage.ParametersBoolStruct state = Enter("200000", "5", monthsText, paymentText);

            Assert.False(state.IsSuccess);
            Assert.Equal(expected, message.Text);
        }

        [Fact]
        public void AValidCalculationFillsTheBoxes()
        {
            Notify(Good);

            Assert.Equal(new[] { "200000", "5", "360", "1073.64", "Done." }, Boxes);
        }

        [Fact]
        public void ADisabledViewShowsItsMessageAndClears()
        {
            view.Enabled = false;
            Notify(Good);

            // Payment shows "0" rather than an empty box, like every cleared state here.
            Assert.Equal(new[] { "", "", "", "0", view.DisableMessage }, Boxes);
        }

        [Fact]
        public void AnInvalidCalculationShowsItsMessageAndResetsTheInputs()
        {
            Enter("200000", "5", "360", "0");
            Notify(new Mortgage.Calculation(0, 0, 0, 0, Mortgage.PAYMENT, "No result."));

            Assert.Equal(new[] { "", "", "", "0", "No result." }, Boxes);
        }

        [Fact]
        public void RefreshRedrawsTheLastGoodCalculationUntilReset()
        {
            Notify(Good);
            Enter("1", "2", "3", "4");
            // Refresh redraws the last good calculation over the newly typed inputs and returns
            // true.
            Assert.True(view.Refresh());
            Assert.Equal(new[] { "200000", "5", "360", "1073.64", "Done." }, Boxes);

            // Reset drops the stored calculation, so Refresh then returns false and leaves the
            // cleared boxes with an empty message.
            view.Reset();
            Assert.False(view.Refresh());
            Assert.Equal(new[] { "", "", "", "0", "" }, Boxes);
        }

        [Fact]
        public void MortgageRulesGuardTargetAndValues()
        {
            // Targets 4 and -2 fall outside the four indices and become INVALID.
            Assert.Equal(Mortgage.INVALID, new Mortgage.Parameters(1, 2, 3, 0, 4).Target);
            Assert.Equal(Mortgage.INVALID, new Mortgage.Parameters(1, 2, 3, 0, -2).Target);

            Mortgage.Calculation allZero = new Mortgage.Calculation(0, 0, 0, 0, Mortgage.PAYMENT, "");
            // An all-zero calculation is invalid with a Result of 0; one with target 4 is invalid
            // and its values read back as zero.
            Assert.False(allZero.IsValid());
            Assert.Equal(0, allZero.Result);
            Mortgage.Calculation badTarget = new Mortgage.Calculation(200000, 5, 360, 1073.64, 4, "");
            Assert.False(badTarget.IsValid());
            Assert.Equal(0, badTarget.Principal);
        }
    }
}
