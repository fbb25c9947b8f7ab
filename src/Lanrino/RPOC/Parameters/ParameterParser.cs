using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using RPOC_Data_Manager.Utilities;

namespace Lanrino.RPOC.Parameters
{
    /// <summary>
    /// The arithmetic of a parser view: an Expression over parameters written as P followed by
    /// the number (e.g. "(P20 + P31) / 2"), numbers, + - * / and parentheses.
    /// ExpressionValidation checks it and lists the parameters in paramNumList; once their
    /// Parameter objects are added with addParameterToList, Evaluate puts the result in a parameter.
    /// </summary>
    public class ParameterParser
    {
        private string m_text;
        private int m_pos;
        private Dictionary<int, double> m_values;

        [XmlAttribute("Expression")]
        public string Expression { get; set; }

        [XmlIgnore]
        public List<int> paramNumList = new List<int>();

        [XmlIgnore]
        public List<Parameter> paramList = new List<Parameter>();

        /// <summary>
        /// True when the expression is well formed and names at least one parameter.
        /// </summary>
        public bool ExpressionValidation()
        {
            paramNumList.Clear();
            try
            {
                Parse(null);
            }
            catch (FormatException)
            {
                paramNumList.Clear();
                return false;
            }
            return paramNumList.Count > 0;
        }

        public void addParameterToList(Parameter param)
        {
            if (!paramList.Contains(param))
                paramList.Add(param);
        }

        /// <summary>
        /// Sets result's value to the expression's (not yet read while an operand is not);
        /// returns the exception that stopped it, or null.
        /// </summary>
        public Exception Evaluate(Parameter result)
        {
            try
            {
                Dictionary<int, double> values = new Dictionary<int, double>();
                foreach (Parameter param in paramList)
                {
                    if (param.Value == Globals.defaultEmptyParamValue)
                    {
                        result.Value = Globals.defaultEmptyParamValue;
                        result.cancelChange(false);
                        return null;
                    }
                    values[param.Number] = double.Parse(param.Value, CultureInfo.CurrentCulture);
                }
                result.Value = Parse(values).ToString(CultureInfo.CurrentCulture);
                result.cancelChange(false);
            }
            catch (Exception e)
            {
                return e;
            }
            return null;
        }

        // Parses the whole expression; with no values it only checks it and collects numbers.
        private double Parse(Dictionary<int, double> values)
        {
            m_text = Expression ?? "";
            m_pos = 0;
            m_values = values;
            double value = Sum();
            SkipSpaces();
            if (m_pos < m_text.Length)
                throw new FormatException("Unexpected '" + m_text[m_pos] + "' in the expression.");
            return value;
        }

        private double Sum()
        {
            double value = Product();
            for (char op; (op = Next()) == '+' || op == '-'; )
            {
                m_pos++;
                double right = Product();
                value = (op == '+') ? value + right : value - right;
            }
            return value;
        }

        private double Product()
        {
            double value = Operand();
            for (char op; (op = Next()) == '*' || op == '/'; )
            {
                m_pos++;
                double right = Operand();
                if (op == '/' && m_values != null && right == 0)
                    throw new DivideByZeroException();
                value = (op == '*') ? value * right : value / right;
            }
            return value;
        }

        private double Operand()
        {
            char c = Next();
            if (c == '-')
            {
                m_pos++;
                return -Operand();
            }
            if (c == '(')
            {
                m_pos++;
                double value = Sum();
                if (Next() != ')')
                    throw new FormatException("Missing ')' in the expression.");
                m_pos++;
                return value;
            }
            bool isParameter = (c == 'P' || c == 'p');
            if (isParameter)
                m_pos++;
            int start = m_pos;
            while (m_pos < m_text.Length && (char.IsDigit(m_text[m_pos]) || (!isParameter && m_text[m_pos] == '.')))
                m_pos++;
            if (m_pos == start)
                throw new FormatException("A number or parameter is missing in the expression.");
            string token = m_text.Substring(start, m_pos - start);
            if (!isParameter)
                return double.Parse(token, CultureInfo.InvariantCulture);

            int number = int.Parse(token);
            if (m_values == null)
            {
                if (!paramNumList.Contains(number))
                    paramNumList.Add(number);
                return 1;
            }
            double parameterValue;
            if (!m_values.TryGetValue(number, out parameterValue))
                throw new KeyNotFoundException("Parameter P" + number + " was not added to the parser.");
            return parameterValue;
        }

        // The next character after spaces, or '\0' at the end.
        private char Next()
        {
            SkipSpaces();
            return m_pos < m_text.Length ? m_text[m_pos] : '\0';
        }

        private void SkipSpaces()
        {
            while (m_pos < m_text.Length && char.IsWhiteSpace(m_text[m_pos]))
                m_pos++;
        }
    }
}
