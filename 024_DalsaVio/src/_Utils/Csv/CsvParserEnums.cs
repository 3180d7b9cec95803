/*
 * Settings for a CSV parser: how to treat a missing field, how to react to a parse error, and
 * which kinds of values get trimmed.
 */
using System;

namespace DalsaVio._Utils.Csv
{
    public enum MissingFieldAction
    {
        ParseError,
        ReplaceByEmpty,
        ReplaceByNull
    }

    public enum ParseErrorAction
    {
        RaiseEvent,
        AdvanceToNextLine,
        ThrowException
    }

    [FlagsAttribute]
    public enum ValueTrimmingOptions
    {
        None = 0,
        UnquotedOnly = 1,
        QuotedOnly = 2,
        /// <summary>
        /// Left unnumbered, so it takes the value 3, the same bits as UnquotedOnly | QuotedOnly.
        /// </summary>
        All
    }
}
