/*
 * Defines the classroom ability configs, their saved levels and the RPN formula evaluator.
 * HangupItemConfigs indexes its deserialized list by ID after each load, and HangupItemStates
 * creates a level-1 entry the first time an ID is asked for. RPN turns an infix formula into
 * postfix tokens with the shunting-yard method, rejecting malformed input, and evaluates the
 * tokens with a value stack. Parse runs one evaluation as a final check, so a true result means
 * Evaluate can produce a value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// A classroom ability. Formulas take the level as {0}.
/// </summary>
[Serializable]
public class HangupItemConfig
{
    public int ID;
    public string BonusValue;
    public string BonusValue2;
    public string LvUpConsume;
    /// <summary>
    /// Students needed to unlock it; empty when it is always open.
    /// </summary>
    public string UnlockNeed;
    public string MultLanguageNameID;
    public string MultLanguageDescribeID;
}

[Serializable]
public class HangupItemConfigs : ISerializationCallbackReceiver
{
    public List<HangupItemConfig> hangupItemConfigs = new List<HangupItemConfig>();
    /// <summary>
    /// Unity's serializer does not write dictionaries, so this index is rebuilt from the list after
    /// each deserialize.
    /// </summary>
    public Dictionary<int, HangupItemConfig> DataDic = new Dictionary<int, HangupItemConfig>();

    public HangupItemConfig Get(int id)
    {
        // An unknown ID returns null.
        return DataDic.TryGetDicValue(id);
    }

    public void OnBeforeSerialize()
    {
    }

    public void OnAfterDeserialize()
    {
        // Two configs with the same ID make ToDictionary throw during deserialization.
        DataDic = hangupItemConfigs.ToDictionary(x => x.ID);
    }
}

[Serializable]
public class HangupItemState
{
    public int ID;
    public string lv;
}

/// <summary>
/// The abilities' levels, saved in the play state; an ability starts at level 1.
/// </summary>
[Serializable]
public class HangupItemStates
{
    public List<HangupItemState> _List = new List<HangupItemState>();

    public HangupItemState Get(int id)
    {
        // Reading an unknown ID adds an entry, so lookups alone grow the saved list.
        var state = _List.Find(x => x.ID == id);
        if (null == state)
            _List.Add(state = new HangupItemState { ID = id, lv = "1" });
        return state;
    }
}

public class LocalItemBonusData
{
    public string lastLv;
    public string lastValue;
    public string lastValue2;
}

public class OnItemLvUpArgs
{
    public string itemID;
    public string itemLv;
}

/// <summary>
/// Arithmetic formulas (numbers, + - * / ^ and brackets) in reverse Polish notation.
/// </summary>
public class RPN
{
    private readonly List<string> _Output = new List<string>();

    /// <summary>
    /// ^ binds tightest, then * and /, and every other operator (+ and -) gets 1.
    /// </summary>
    private static int Precedence(string op) => op == "^" ? 3 : op == "*" || op == "/" ? 2 : 1;

    /// <summary>
    /// False when the formula is not well formed.
    /// </summary>
    public bool Parse(string formula)
    {
        _Output.Clear();
        var ops = new Stack<string>();
        // True at the start and after an operator; in that position a '-' begins a negative number
        // or a unary minus instead of a subtraction.
        bool expectNumber = true;
        int i = 0;
        formula = formula ?? "";
        while (i < formula.Length)
        {
            char c = formula[i];
            if (char.IsWhiteSpace(c))
            {
                i++;
            }
            else if (char.IsDigit(c) || c == '.' || (c == '-' && expectNumber))
            {
                int start = i++;
                while (i < formula.Length && (char.IsDigit(formula[i]) || formula[i] == '.'))
                    i++;
                // A '-' followed by no digits is a unary minus written as 0 minus the rest:
                // "-(2+3)" yields 0 2 3 + -, which evaluates to -5.
                if (formula.Substring(start, i - start) == "-")
                {
                    _Output.Add("0");
                    ops.Push("-");
                    continue;
                }
                _Output.Add(formula.Substring(start, i - start));
                expectNumber = false;
            }
            else if (c == '(')
            {
                ops.Push("(");
                i++;
            }
            else if (c == ')')
            {
                while (ops.Count > 0 && ops.Peek() != "(")
                    _Output.Add(ops.Pop());
                // A ')' with no matching '(' fails the parse.
                if (ops.Count == 0)
                    return false;
                ops.Pop();
                i++;
            }
            else if ("+-*/^".IndexOf(c) >= 0 && !expectNumber)
            {
                string op = c.ToString();
                // Pops higher-precedence operators, and equal ones unless the new one is ^, which
                // keeps ^ right-associative: "2^3^2" gives 2 3 2 ^ ^ = 2^9 = 512, while "8-3-2"
                // gives 3.
                while (ops.Count > 0 && ops.Peek() != "(" && (Precedence(ops.Peek()) > Precedence(op) || (Precedence(ops.Peek()) == Precedence(op) && op != "^")))
                    _Output.Add(ops.Pop());
                ops.Push(op);
                expectNumber = true;
                i++;
            }
            else
            {
                // Any other character fails, so a formula that still contains {0} is rejected and
                // the level must be substituted before parsing.
                return false;
            }
        }
        while (ops.Count > 0)
        {
            // A '(' left open fails the parse.
            if (ops.Peek() == "(")
                return false;
            _Output.Add(ops.Pop());
        }
        // "3+" fails on expectNumber; "2 3" passes the scan, because digits are accepted even when
        // expectNumber is false, but fails here because evaluation leaves two values on the stack.
        return _Output.Count > 0 && !expectNumber && Evaluate(out _);
    }

    public double Evaluate()
    {
        // A failed evaluation leaves value at 0, so this returns 0 rather than throwing.
        Evaluate(out double value);
        return value;
    }

    private bool Evaluate(out double value)
    {
        var stack = new Stack<double>();
        value = 0;
        foreach (var token in _Output)
        {
            // The invariant culture keeps "1.5" readable whatever the device's locale; tokens such
            // as "-5" parse as negative numbers, and every other token is taken as an operator.
            if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
            {
                stack.Push(number);
                continue;
            }
            if (stack.Count < 2)
                return false;
            // The first value popped is the right operand, so "8 2 /" gives 4; dividing by zero
            // gives infinity rather than an exception.
            double b = stack.Pop(), a = stack.Pop();
            stack.Push(token == "+" ? a + b : token == "-" ? a - b : token == "*" ? a * b : token == "/" ? a / b : Math.Pow(a, b));
        }
        if (stack.Count != 1)
            return false;
        value = stack.Pop();
        return true;
    }
}
