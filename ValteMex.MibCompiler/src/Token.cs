/*
 * Defines the lexer token, an immutable string with its offset and lexeme type, and the event args
 * that carry a token to handlers.
 */
namespace ValteMex.MibCompiler {
	using System;

	public sealed class Token {
		public static readonly Token Empty = new Token(string.Empty, 0, LexemeType.Unknown);

		public string String { get; private set; }

		public int Offset { get; private set; }

		public LexemeType LexedType { get; private set; }

		public Token(string str, int off, LexemeType t) {
			String = str;
			Offset = off;
			LexedType = t;
		}

		public override string ToString() {
			return "[" + Offset + "] \"" + String + "\": " + LexedType;
		}
	}

	/// <summary>
	/// Event args class used by parsers.
	/// </summary>
	public sealed class TokenArgs : EventArgs {
		/// <summary>
		/// Settable, so args created with the parameterless constructor can be filled through an
		/// object initializer.
		/// </summary>
		public Token Token { get; set; }

		public TokenArgs() {
		}

		public TokenArgs(Token t) {
			Token = t;
		}
	}
} // End Namespace
