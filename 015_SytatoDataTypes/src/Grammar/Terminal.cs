using System;
using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.DataTypes.Grammar
{
	/// <summary>
	/// Represents a terminal in a grammar (a terminal is a grammar element represented by the tokenizer).
	/// </summary>
	/// <typeparam name="TToken">Represents the tokenizer's data type (char, int and string are commonly used).</typeparam>
	/// <typeparam name="TResult">Represents an object that will resulting after a successful match of the terminal and its conversion by its conversion method.</typeparam>
	public sealed class Terminal <TToken, TResult> : IProductionElement<TToken, TResult>
	{
		/// <summary>
		/// Both delegates are required, so a constructed terminal can always match and convert
		/// without null checks. The name defaults to "un-named-terminal".
		/// </summary>
		public Terminal (Func<TToken, TResult> fnConvert, Func<TToken, bool> fnAccept)
		{
			if (fnAccept == null)
				throw new ArgumentNullException (nameof (fnAccept));
			if (fnConvert == null)
				throw new ArgumentNullException (nameof (fnConvert));
			m_fnAccept = fnAccept;
			m_fnConvert = fnConvert;
			m_strName = "un-named-terminal";
		}

		/// <summary>
		/// The name is stored as given, so a null here leaves Name null.
		/// </summary>
		public Terminal (Func<TToken, TResult> fnConvert, Func<TToken, bool> fnAccept, string strName) : this (fnConvert, fnAccept)
		{
			m_strName = strName;
		}

		#region Per-Instance Data

		private readonly string m_strName;
		private readonly Func<TToken, bool> m_fnAccept;
		private readonly Func<TToken, TResult> m_fnConvert;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the display name of the terminal.
		/// </summary>
		public string Name
		{
			get { return m_strName; }
		}

		/// <summary>
		/// Gets the conversion method which takes an input token and produces as output an object to be used in the translation of the parse.
		/// </summary>
		public Func <TToken, TResult> Convert
		{
			get { return m_fnConvert; }
		}

		/// <summary>
		/// Gets the accept method which takes an input token and produces a bool determining whether or not the terminal is accepted.
		/// </summary>
		public Func <TToken, bool> Accept
		{
			get { return m_fnAccept; }
		}
		#endregion
		
		#region Parsing

        /// <summary>
        /// Try to (greedily) match this terminal on the input token.
        /// </summary>
        /// <param name="token">The input token.</param>
        /// <returns>result of the parsing.</returns>
        public ParsingResult<TResult> TryAcceptFirst(TToken token)
        {
			// A rejected token yields a result with TokenCount 0 and no conversion, so the
			// converter only ever sees accepted tokens.
			if (m_fnAccept (token) == false)
				return new ParsingResult<TResult> (0);
			else
			{
				// A terminal consumes exactly one token, so a match always reports TokenCount 1.
				return new ParsingResult<TResult> (m_fnConvert (token), 1);
			}
		}

        /// <summary>
        /// Try to accept this terminal on the first of a series of input tokens.
        /// Converts the token if successful. Does not convert if unsuccessful.
        /// </summary>
        /// <param name="tokens">Collection of tokens.</param>
        /// <returns>IEnumerable over the parsing result of the first token.</returns>
        public IEnumerable <ParsingResult <TResult>> TryAccept (IEnumerable <TToken> tokens)
        {
			// An empty sequence and a rejected first token both yield a single zero-count result.
			// Being an iterator, nothing is read until the result is enumerated.
			if (tokens.TryFirst (out TToken token) && m_fnAccept (token))
				yield return new ParsingResult<TResult> (m_fnConvert (token), 1);
			else
				yield return new ParsingResult<TResult> (0);
		}

		#endregion
	}
}
