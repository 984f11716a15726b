/*
 * Validates payment card details: a card number, a "yyyy-MM" expiry and a security code.
 * GetCardByType maps a CardType value to a brand subclass. Each subclass's IsValid checks the raw
 * number's length and brand prefix, then calls the base IsValid. The base check extracts the
 * digits, rejects a malformed or past expiry, and requires a four-digit code for American Express
 * and three digits for the other brands. It ends with the Luhn checksum. The caller chooses the
 * brand rather than the number, so one number can pass as more than one brand.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace JaltaVan
{
    public class CreditCard
    {
        /// <summary>
        /// Base copies of the constructor arguments. Each subclass keeps its own private copy of
        /// the same values, and nothing here reassigns either set.
        /// </summary>
        private string _number;
        private string _expiration;
        private string _cvv2;

        public CreditCard(string number, string expiration, string cvv2)
        {
            _number = number;
            _expiration = expiration;
            _cvv2 = cvv2;
        }

        public virtual bool IsValid()
        {
            // Keeps only digit characters, so a base-only check ignores separators. The brand
            // subclasses test the raw string, so any separator fails their prefix regex.
            // char.IsDigit also accepts non-ASCII digits, which byte.TryParse rejects: the number
            // is then refused.
            byte[] digits = new byte[_number.Length];

            // Counts the digits kept. Slots past len stay zero and are never read.
            int len = 0;

            for (int i = 0; i < _number.Length; i++)
            {
                if (char.IsDigit(_number, i))
                {
                    // The post-increment stores each parsed digit in the next free slot, so digits
                    // holds only the kept digits, in order.
                    if (!byte.TryParse(_number[i].ToString(), out digits[len++]))
                    {
                        return false;
                    }
                }
            }

            // The split runs before the format check, but index 1 is read only after that check
            // has proved there is exactly one hyphen. A value without a hyphen therefore returns
            // false instead of throwing.
            string[] expirationParts = Regex.Split(_expiration, "-");

            if (!Regex.Match(_expiration, @"^\d{4}-\d{2}$").Success)
            {
                return false;
            }

            // Limits the year to 2000 through 2099.
            if (!Regex.Match(expirationParts[0], @"^20\d{2}$").Success)
            {
                return false;
            }

            // The part is already known to be two digits, so the two alternatives together accept
            // 01 to 09 and 10 to 12, while "00" and "13" fail.
            if (!Regex.Match(expirationParts[1], @"^[0][1-9]|[1][0-2]$").Success)
            {
                return false;
            }

            // Expiry must be zero-padded yyyy-MM so that character order matches calendar order.
            // For example, "09" sorts before "10" only because both have two digits. An equal
            // value returns 0, so the current month is accepted. The current month is written in the
            // Gregorian calendar, like the form's year list, whatever the culture.
            if (string.Compare(_expiration, DateTime.Now.ToString("yyyy-MM", CultureInfo.InvariantCulture)) == -1)
            {
                return false;
            }

            // This is an exact type test, so the four-digit code applies to
            // AmericanExpressCreditCard objects and every other type needs three digits.
            if (this.GetType() == typeof(AmericanExpressCreditCard))
            {
                // The length test also rules out a trailing newline, which $ on its own would
                // allow.
                if (((_cvv2.Length != 4) || !Regex.Match(this._cvv2, @"^[0-9]{4}$").Success))
                {
                    return false;
                }
            }
            else
            {
                if (((_cvv2.Length != 3) || !Regex.Match(this._cvv2, @"^[0-9]{3}$").Success))
                {
                    return false;
                }
            }

            int check = 0;

            for (int i = (len - 1); i >= 0; i--)
            {
                // Doubles every second digit counting left from the last one, and the last digit
                // itself is not doubled. Comparing parity with len keeps this right for both odd
                // and even lengths. For "18", len is 2: at i=1, 1 is not 0, so 8 is added; at i=0,
                // 1 is doubled to 2; check is 10, so the number is valid.
                if (i % 2 == len % 2)
                {
                    byte digit = (byte)(digits[i] * 2);
                    checked
                    {
                        // A doubled digit is at most 18, so tens plus units gives its digit sum: 7
                        // doubles to 14, which adds 1 + 4 = 5.
                        check += (digit / 10) + (digit % 10);
                    }
                }
                else
                {
                    check += digits[i];
                }
            }

            // If no digits were kept, check stays 0 and this returns true, so an empty number is
            // stopped only by the subclass length checks.
            return ((check % 10) == 0);
        }

        /// <summary>
        /// Any CardType value not listed returns null, so callers must check for null before
        /// calling IsValid.
        /// </summary>
        public static CreditCard GetCardByType(CardType card, string number, string expiration, string cvv2)
        {
            switch (card)
            {
                case CardType.MasterCard:
                    return new MasterCreditCard(number, expiration, cvv2);
                case CardType.Visa:
                    return new VisaCreditCard(number, expiration, cvv2);
                case CardType.AmericanExpress:
                    return new AmericanExpressCreditCard(number, expiration, cvv2);
                case CardType.VisaElectron:
                    return new VisaElectronCreditCard(number, expiration, cvv2);
                case CardType.Maestro:
                    return new MaestroCreditCard(number, expiration, cvv2);
                case CardType.JCB:
                    return new JCBCreditCard(number, expiration, cvv2);
                case CardType.Discover:
                    return new DiscoverCreditCard(number, expiration, cvv2);
                case CardType.DinersClub:
                    return new DinersClubCreditCard(number, expiration, cvv2);
                default:
                    return null;
            }
        }
    }

    class VisaCreditCard : CreditCard
    {
        /// <summary>
        /// The base fields are private, so this class keeps its own copies to read the raw number
        /// in IsValid.
        /// </summary>
        private string _number;
        private string _expiration;
        private string _cvv2;
        public VisaCreditCard(string number, string expiration, string cvv2) : base(number, expiration, cvv2)
        {
            this._number = number;
            this._expiration = expiration;
            this._cvv2 = cvv2;
        }
        /// <summary>
        /// Length is measured on the raw string, so separators count toward it. The
        /// non-short-circuit &amp; runs base.IsValid even when the prefix fails, and the result is
        /// false either way.
        /// </summary>
        public override bool IsValid()
        {
            if ((_number.Length != 13) && (_number.Length != 16) && (_number.Length != 19))
            {
                return false;
            }

            // Accepts an all-digit string starting with 4, at 13, 16 or 19 characters.
            Regex r = new Regex(@"^4[0-9]{0,}$");

            return r.IsMatch(_number) & base.IsValid();
        }
    }

    class VisaElectronCreditCard : CreditCard
    {
        private string _number;
        private string _expiration;
        private string _cvv2;
        public VisaElectronCreditCard(string number, string expiration, string cvv2) : base(number, expiration, cvv2)
        {
            this._number = number;
            this._expiration = expiration;
            this._cvv2 = cvv2;
        }
        public override bool IsValid()
        {
            if (_number.Length != 16)
            {
                return false;
            }

            // \d also matches non-ASCII digits; base.IsValid then rejects them when byte.TryParse
            // fails.
            Regex r = new Regex(@"^(4026|417500|4405|4508|4844|4913|4917)\d+$");
            return r.IsMatch(_number) & base.IsValid();
        }
    }

    class MasterCreditCard : CreditCard
    {
        private string _number;
        private string _expiration;
        private string _cvv2;
        public MasterCreditCard(string number, string expiration, string cvv2) : base(number, expiration, cvv2)
        {
            this._number = number;
            this._expiration = expiration;
            this._cvv2 = cvv2;
        }
        public override bool IsValid()
        {
            if (_number.Length != 16)
            {
                return false;
            }

            // Covers 51 to 55 and 2221 through 2720. For example, 2720 passes but 2721 fails,
            // because 27[01] covers only 270x and 271x.
            Regex r = new Regex(@"^(5[1-5]|222[1-9]|22[3-9]|2[3-6]|27[01]|2720)[0-9]{0,}$");

            return r.IsMatch(_number) & base.IsValid();
        }
    }

    class AmericanExpressCreditCard : CreditCard
    {
        private string _number;
        private string _expiration;
        private string _cvv2;
        public AmericanExpressCreditCard(string number, string expiration, string cvv2) : base(number, expiration, cvv2)
        {
            this._number = number;
            this._expiration = expiration;
            this._cvv2 = cvv2;
        }
        public override bool IsValid()
        {
            if (_number.Length != 15)
            {
                return false;
            }

            // Requires 15 characters starting with 34 or 37. For this type, base.IsValid also
            // demands a four-digit code.
            Regex r = new Regex(@"^3[47][0-9]{0,}$");

            return r.IsMatch(_number) & base.IsValid();
        }
    }

    class DiscoverCreditCard : CreditCard
    {
        private string _number;
        private string _expiration;
        private string _cvv2;
        public DiscoverCreditCard(string number, string expiration, string cvv2) : base(number, expiration, cvv2)
        {
            this._number = number;
            this._expiration = expiration;
            this._cvv2 = cvv2;
        }
        public override bool IsValid()
        {
            if ((_number.Length != 16) && (_number.Length != 19))
            {
                return false;
            }

            // Covers 6011, 644 to 649, 65, and the six-digit range 622126 to 622925, which is
            // built from five alternatives. The number must be 16 or 19 characters.
            Regex r = new Regex(@"^(6011|65|64[4-9]|62212[6-9]|6221[3-9]|622[2-8]|6229[01]|62292[0-5])[0-9]{0,}$");

            return r.IsMatch(_number) & base.IsValid();
        }
    }

    class JCBCreditCard : CreditCard
    {
        private string _number;
        private string _expiration;
        private string _cvv2;
        public JCBCreditCard(string number, string expiration, string cvv2) : base(number, expiration, cvv2)
        {
            this._number = number;
            this._expiration = expiration;
            this._cvv2 = cvv2;
        }
        public override bool IsValid()
        {
            if ((_number.Length != 15) && (_number.Length != 16) && (_number.Length != 19))
            {
                return false;
            }

            // Accepts 2131, 1800 or 35 as the prefix, with 15, 16 or 19 characters.
            Regex r = new Regex(@"^(?:2131|1800|35)[0-9]{0,}$");

            return r.IsMatch(_number) & base.IsValid();
        }
    }

    class DinersClubCreditCard : CreditCard
    {
        private string _number;
        private string _expiration;
        private string _cvv2;
        public DinersClubCreditCard(string number, string expiration, string cvv2) : base(number, expiration, cvv2)
        {
            this._number = number;
            this._expiration = expiration;
            this._cvv2 = cvv2;
        }
        public override bool IsValid()
        {
            if (_number.Length != 14)
            {
                return false;
            }

            // Accepts 300 to 305, 309, 36, 38 or 39, at exactly 14 characters.
            Regex r = new Regex(@"^3(?:0[0-59]{1}|[689])[0-9]{0,}$");

            return r.IsMatch(_number) & base.IsValid();
        }
    }

    class MaestroCreditCard : CreditCard
    {
        private string _number;
        private string _expiration;
        private string _cvv2;
        public MaestroCreditCard(string number, string expiration, string cvv2) : base(number, expiration, cvv2)
        {
            this._number = number;
            this._expiration = expiration;
            this._cvv2 = cvv2;
        }
        public override bool IsValid()
        {
            if (_number.Length < 12 || _number.Length > 19)
            {
                return false;
            }

            // Accepts 50, 56 to 59 or any leading 6, at 12 to 19 characters. This overlaps the
            // Discover prefixes, so the CardType chosen decides which rules apply.
            Regex r = new Regex(@"^(5[06789]|6)[0-9]{0,}$");

            return r.IsMatch(_number) & base.IsValid();
        }
    }
}
