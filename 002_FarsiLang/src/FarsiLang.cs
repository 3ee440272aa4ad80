/*
 * Converts Persian text stored in logical order into Arabic presentation-form characters, laid out
 * in visual left-to-right order. IniWord walks a string from its end to its start. For each listed
 * letter it picks a position form from its neighbours, using NeedLeftJoin on the letter before and
 * NeedRightJoin on the letter after, and fetches the glyph from IniChar. IniControlText applies
 * IniWord to the controls of a form. The three lookup tables are static fields of LetterTables.
 * Each is built the first time its own method runs and is reused after that, so no call order is
 * required.
 */
using System;
using System.Collections;
namespace FarsiLang
{
	/// <summary>
	/// Holds no instance state; all of its work is done by static methods, so an instance is never
	/// needed.
	/// </summary>
	public class TelnofenFarsiLang
	{
		public TelnofenFarsiLang()
		{
		}
		/// <summary>
		/// Returns true when the letter joins to the letter after it in logical order. IniWord
		/// calls it on Word[index - 1] to decide whether the current letter is joined on its
		/// preceding side. The 25 keys are the 33 keys of NeedRightJoin minus ا, آ, ر, ز, ذ, د, ژ
		/// and و, which join only to the letter before them.
		/// </summary>
		private static bool  NeedLeftJoin (char letter)
		{
			// The table is built once and kept in LetterTables. Its keys are one-character
			// strings, so every lookup must use letter.ToString(); a boxed char key would never
			// match.
			if (LetterTables.LeftJoinLetters == null)
			{
				Hashtable table = new Hashtable(50, 0.5f);
				table.Add("ض", 0);
				table.Add("ص", 1);
				table.Add("ث", 2);
				table.Add("ق", 3);
				table.Add("ف", 4);
				table.Add("غ", 5);
				table.Add("ع", 6);
				table.Add("ه", 7);
				table.Add("خ", 8);
				table.Add("ح", 9);
				table.Add("ج", 10);
				table.Add("چ", 11);
				table.Add("ش", 12);
				table.Add("س", 13);
				table.Add("ي", 14);
				table.Add("ب", 15);
				table.Add("ل", 16);
				table.Add("ت", 17);
				table.Add("ن", 18);
				table.Add("م", 19);
				table.Add("ك", 20);
				table.Add("گ", 21);
				table.Add("ظ", 22);
				table.Add("ط", 23);
				table.Add("پ", 24);
				LetterTables.LeftJoinLetters = table;
			}
			bool result = false;
			// The Hashtable indexer returns null for a missing key, so spaces, digits, Latin
			// letters and already shaped glyphs all give false instead of throwing.
			object letterIndex = LetterTables.LeftJoinLetters[letter.ToString()];
			if (letterIndex != null)
			{
				// Every stored index from 0 to 24 is listed here, so the result is true exactly
				// when the letter is a key. A key added with a new index also needs a matching
				// case.
				switch ((int)letterIndex)
				{
					case 0:
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 6:
					case 7:
					case 8:
					case 9:
					case 10:
					case 11:
					case 12:
					case 13:
					case 14:
					case 15:
					case 16:
					case 17:
					case 18:
					case 19:
					case 20:
					case 21:
					case 22:
					case 23:
					case 24:
						result = true;
						break;
				}
			}
			return result;
		}
		/// <summary>
		/// Returns true when the letter joins to the letter before it. IniWord calls it on
		/// Word[index + 1] to decide whether the current letter connects forward.
		/// </summary>
		private static bool  NeedRightJoin (char letter)
		{
			if (LetterTables.RightJoinLetters == null)
			{
				Hashtable table = new Hashtable(66, 0.5f);
				table.Add("ض", 0);
				table.Add("ص", 1);
				table.Add("ث", 2);
				table.Add("ق", 3);
				table.Add("ف", 4);
				table.Add("غ", 5);
				table.Add("ع", 6);
				table.Add("ه", 7);
				table.Add("خ", 8);
				table.Add("ح", 9);
				table.Add("ج", 10);
				table.Add("چ", 11);
				table.Add("ش", 12);
				table.Add("س", 13);
				table.Add("ي", 14);
				table.Add("ب", 15);
				table.Add("ل", 16);
				table.Add("ت", 17);
				table.Add("ن", 18);
				table.Add("م", 19);
				table.Add("ك", 20);
				table.Add("گ", 21);
				table.Add("ظ", 22);
				table.Add("ط", 23);
				table.Add("ا", 24);
				table.Add("آ", 25);
				table.Add("ر", 26);
				table.Add("ز", 27);
				table.Add("ذ", 28);
				table.Add("د", 29);
				table.Add("ژ", 30);
				table.Add("پ", 31);
				table.Add("و", 32);
				LetterTables.RightJoinLetters = table;
			}
			bool result = false;
			// This is the same string-key lookup as in NeedLeftJoin; any character that is not a
			// key gives null and so false.
			object letterIndex = LetterTables.RightJoinLetters[letter.ToString()];
			if (letterIndex != null)
			{
				// Indexes 0 to 32 all reach the true branch, so membership alone decides the
				// result; a new key needs its index added here.
				switch ((int)letterIndex)
				{
					case 0:
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 6:
					case 7:
					case 8:
					case 9:
					case 10:
					case 11:
					case 12:
					case 13:
					case 14:
					case 15:
					case 16:
					case 17:
					case 18:
					case 19:
					case 20:
					case 21:
					case 22:
					case 23:
					case 24:
					case 25:
					case 26:
					case 27:
					case 28:
					case 29:
					case 30:
					case 31:
					case 32:
						result = true;
						break;
				}
			}
			return result;
		}
		/// <summary>
		/// Shapes one string and returns it reversed, in visual left-to-right order, with runs of
		/// digits and Latin letters kept in their own order. Form codes
		/// passed to IniChar: 1 initial, 2 final, 3 medial, 4 isolated. An empty Word gives "". A
		/// null Word throws on Word.Length.
		/// </summary>
		public static string  IniWord (string Word)
		{
			string result = "";
			string shaped = "";
			// Walking backwards and appending yields the reversed order. For example, Word "بد"
			// gives dal first: it is last and NeedLeftJoin(ب) is true, so it takes code 2, the
			// final form. Then beh is first and NeedRightJoin(د) is true, so it takes code 1, the
			// initial form.
			for (int index = Word.Length - 1; index > - 1; index--)
			{
				int last = Word.Length - 1;
				char letter = Word[index];
				// A non-empty result means the letter is a key of the shape table; only those
				// letters are shaped, and any other code point for a similar letter is left
				// unshaped.
				if (IniChar(letter, 1) != "")
				{
					// The first letter has no predecessor, so only the following letter chooses
					// between the initial and isolated forms.
					if (index == 0 && index != last)
					{
						if (NeedRightJoin(Word[index + 1]))
						{
							shaped = IniChar(letter, 1);
						}
						else
						{
							shaped = IniChar(letter, 4);
						}
					}
					// The current letter's own ability to join forward is not checked; IniChar
					// returns the final or isolated glyph for non-joining letters. For "بدن", dal
					// is in the middle with beh before and noon after, so it takes code 3, which
					// IniChar turns into the final dal. Noon then takes the isolated form, because
					// NeedLeftJoin(د) is false.
					if (index != last && index != 0)
					{
						if (NeedLeftJoin(Word[index - 1]) && NeedRightJoin(Word[index + 1]))
						{
							shaped = IniChar(letter, 3);
						}
						else if (! NeedLeftJoin(Word[index - 1]) && NeedRightJoin(Word[index + 1]))
						{
							shaped = IniChar(letter, 1);
						}
						else if (NeedLeftJoin(Word[index - 1]) && ! NeedRightJoin(Word[index + 1]))
						{
							shaped = IniChar(letter, 2);
						}
						else if (! NeedLeftJoin(Word[index - 1]) && ! NeedRightJoin(Word[index + 1]))
						{
							shaped = IniChar(letter, 4);
						}
					}
					// The last letter has no successor, so only the previous letter chooses
					// between the final and isolated forms.
					if (index == last && index != 0)
					{
						if (NeedLeftJoin(Word[index - 1]))
						{
							shaped = IniChar(letter, 2);
						}
						else
						{
							shaped = IniChar(letter, 4);
						}
					}
					// A one-letter word always takes the isolated form.
					if (index == 0 && index == last)
					{
						shaped = IniChar(letter, 4);
					}
				}
				else if (char.IsDigit(letter) || (char.IsLetter(letter) && letter < '\u0590'))
				{
					// Digits and Latin letters read left to right, so their run, with the spaces and
					// signs inside it, is copied in its own order.
					int start = index;
					// The scan stops at the first letter at or above U+0590. start moves only onto
					// letters or digits, so spaces before the run's first letter or digit are left
					// for later iterations. For Word "س ab 1", starting at '1' (index 5), start
					// becomes 3 and then 2, and the scan stops at س.
					for (int before = index - 1; before > - 1 && ! (char.IsLetter(Word[before]) && Word[before] >= '\u0590'); before--)
					{
						if (char.IsLetterOrDigit(Word[before]))
						{
							start = before;
						}
					}
					// Continuing that example, Substring(2, 4) gives "ab 1", copied unreversed.
					// The space at index 1 and the isolated س then follow, giving "ab 1 " plus the
					// glyph.
					shaped = Word.Substring(start, index - start + 1);
					// The loop's index-- then lands on the character before the run, so no
					// character of the run is processed twice.
					index = start;
				}
				else
				{
					// Spaces, punctuation, unlisted letters and existing presentation forms are
					// copied one at a time, so their order is reversed with everything else.
					shaped = letter.ToString();
				}
				result += shaped;
			}
			// In the reversed output, a lam followed by alef in logical order appears as the alef
			// glyph and then the lam glyph. Because lam always joins forward, that alef is always
			// "ﺎ" (codes 2 and 3 give the same glyph). An initial lam pair becomes the standalone
			// lam-alef ligature, which shortens the result by one character per pair.
			if (result.IndexOf("ﺎﻟ") != - 1)
			{
				result = result.Replace("ﺎﻟ", "ﻻ");
			}
			// A medial lam pair, where lam is joined to the letter before it, becomes the
			// connected lam-alef ligature. Both replacements must run after the loop, because they
			// match across the outputs of neighbouring iterations.
			if (result.IndexOf("ﺎﻠ") != - 1)
			{
				result = result.Replace("ﺎﻠ", "ﻼ");
			}
			return result;
		}
		/// <summary>
		/// Returns the presentation form of letter for form code Index (1 to 4). It returns "" when
		/// the letter is not in the table or the code is outside 1 to 4. IniWord relies on "" to
		/// mean "leave unchanged".
		/// </summary>
		private static string  IniChar (char letter, int Index)
		{
			// The indexes here differ from those in the join tables; they only select a case block
			// below, so a new letter needs both a key and a case giving all four forms.
			if (LetterTables.ShapeLetters == null)
			{
				Hashtable table = new Hashtable(66, 0.5f);
				table.Add("ا", 0);
				table.Add("ب", 1);
				table.Add("پ", 2);
				table.Add("ت", 3);
				table.Add("ث", 4);
				table.Add("ج", 5);
				table.Add("چ", 6);
				table.Add("ح", 7);
				table.Add("خ", 8);
				table.Add("د", 9);
				table.Add("ذ", 10);
				table.Add("ر", 11);
				table.Add("ز", 12);
				table.Add("ژ", 13);
				table.Add("س", 14);
				table.Add("ش", 15);
				table.Add("ص", 16);
				table.Add("ض", 17);
				table.Add("ط", 18);
				table.Add("ظ", 19);
				table.Add("ك", 20);
				table.Add("گ", 21);
				table.Add("ل", 22);
				table.Add("م", 23);
				table.Add("ن", 24);
				table.Add("و", 25);
				table.Add("ع", 26);
				table.Add("غ", 27);
				table.Add("ف", 28);
				table.Add("ق", 29);
				table.Add("ه", 30);
				table.Add("ي", 31);
				table.Add("آ", 32);
				LetterTables.ShapeLetters = table;
			}
			string result = "";
			object letterIndex = LetterTables.ShapeLetters[letter.ToString()];
			if (letterIndex != null)
			{
				// For letters that join only backwards (ا, د, ذ, ر, ز, ژ, و, آ), codes 1 and 4
				// return the same glyph, and codes 2 and 3 return the same glyph. That lets
				// IniWord request initial or medial forms without first checking the letter
				// itself.
				switch ((int)letterIndex)
				{
					case 0: 
						switch (Index)
						{
							case 1: 
								result = "ﺍ";
								break;
							case 2: 
								result = "ﺎ";
								break;
							case 3: 
								result = "ﺎ";
								break;
							case 4: 
								result = "ﺍ";
								break;
						}
						break;
					case 1: 
						switch (Index)
						{
							case 1: 
								result = "ﺑ";
								break;
							case 2: 
								result = "ﺐ";
								break;
							case 3: 
								result = "ﺒ";
								break;
							case 4: 
								result = "ﺏ";
								break;
						}
						break;
					case 2: 
						switch (Index)
						{
							case 1: 
								result = "ﭘ";
								break;
							case 2: 
								result = "ﭗ";
								break;
							case 3: 
								result = "ﭙ";
								break;
							case 4: 
								result = "پ";
								break;
						}
						break;
					case 3: 
						switch (Index)
						{
							case 1: 
								result = "ﺗ";
								break;
							case 2: 
								result = "ﺖ";
								break;
							case 3: 
								result = "ﺘ";
								break;
							case 4: 
								result = "ﺕ";
								break;
						}
						break;
					case 4: 
						switch (Index)
						{
							case 1: 
								result = "ﺛ";
								break;
							case 2: 
								result = "ﺚ";
								break;
							case 3: 
								result = "ﺜ";
								break;
							case 4: 
								result = "ﺙ";
								break;
						}
						break;
					case 5: 
						switch (Index)
						{
							case 1: 
								result = "ﺟ";
								break;
							case 2: 
								result = "ﺞ";
								break;
							case 3: 
								result = "ﺠ";
								break;
							case 4: 
								result = "ﺝ";
								break;
						}
						break;
					case 6: 
						switch (Index)
						{
							case 1: 
								result = "ﭼ";
								break;
							case 2: 
								result = "ﭻ";
								break;
							case 3: 
								result = "ﭽ";
								break;
							case 4: 
								result = "ﭺ";
								break;
						}
						break;
					case 7: 
						switch (Index)
						{
							case 1: 
								result = "ﺣ";
								break;
							case 2: 
								result = "ﺢ";
								break;
							case 3: 
								result = "ﺤ";
								break;
							case 4: 
								result = "ﺡ";
								break;
						}
						break;
					case 8: 
						switch (Index)
						{
							case 1: 
								result = "ﺧ";
								break;
							case 2: 
								result = "ﺦ";
								break;
							case 3: 
								result = "ﺨ";
								break;
							case 4: 
								result = "ﺥ";
								break;
						}
						break;
					case 9: 
						switch (Index)
						{
							case 1: 
								result = "ﺩ";
								break;
							case 2: 
								result = "ﺪ";
								break;
							case 3: 
								result = "ﺪ";
								break;
							case 4: 
								result = "ﺩ";
								break;
						}
						break;
					case 10: 
						switch (Index)
						{
							case 1: 
								result = "ﺫ";
								break;
							case 2: 
								result = "ﺬ";
								break;
							case 3: 
								result = "ﺬ";
								break;
							case 4: 
								result = "ﺫ";
								break;
						}
						break;
					case 11: 
						switch (Index)
						{
							case 1: 
								result = "ﺭ";
								break;
							case 2: 
								result = "ﺮ";
								break;
							case 3: 
								result = "ﺮ";
								break;
							case 4: 
								result = "ﺭ";
								break;
						}
						break;
					case 12: 
						switch (Index)
						{
							case 1: 
								result = "ﺯ";
								break;
							case 2: 
								result = "ﺰ";
								break;
							case 3: 
								result = "ﺰ";
								break;
							case 4: 
								result = "ﺯ";
								break;
						}
						break;
					case 13: 
						switch (Index)
						{
							case 1: 
								result = "ﮊ";
								break;
							case 2: 
								result = "ﮋ";
								break;
							case 3: 
								result = "ﮋ";
								break;
							case 4: 
								result = "ﮊ";
								break;
						}
						break;
					case 14: 
						switch (Index)
						{
							case 1: 
								result = "ﺳ";
								break;
							case 2: 
								result = "ﺲ";
								break;
							case 3: 
								result = "ﺴ";
								break;
							case 4: 
								result = "ﺱ";
								break;
						}
						break;
					case 15: 
						switch (Index)
						{
							case 1: 
								result = "ﺷ";
								break;
							case 2: 
								result = "ﺶ";
								break;
							case 3: 
								result = "ﺸ";
								break;
							case 4: 
								result = "ﺵ";
								break;
						}
						break;
					case 16: 
						switch (Index)
						{
							case 1: 
								result = "ﺻ";
								break;
							case 2: 
								result = "ﺺ";
								break;
							case 3: 
								result = "ﺼ";
								break;
							case 4: 
								result = "ﺹ";
								break;
						}
						break;
					case 17: 
						switch (Index)
						{
							case 1: 
								result = "ﺿ";
								break;
							case 2: 
								result = "ﺾ";
								break;
							case 3: 
								result = "ﻀ";
								break;
							case 4: 
								result = "ﺽ";
								break;
						}
						break;
					case 18: 
						switch (Index)
						{
							case 1: 
								result = "ﻃ";
								break;
							case 2: 
								result = "ﻂ";
								break;
							case 3: 
								result = "ﻄ";
								break;
							case 4: 
								result = "ﻁ";
								break;
						}
						break;
					case 19: 
						switch (Index)
						{
							case 1: 
								result = "ﻇ";
								break;
							case 2: 
								result = "ﻆ";
								break;
							case 3: 
								result = "ﻈ";
								break;
							case 4: 
								result = "ﻅ";
								break;
						}
						break;
					case 20: 
						switch (Index)
						{
							case 1: 
								result = "ﻛ";
								break;
							case 2: 
								result = "ﻚ";
								break;
							case 3: 
								result = "ﻜ";
								break;
							case 4: 
								result = "ﻙ";
								break;
						}
						break;
					case 21: 
						switch (Index)
						{
							case 1: 
								result = "ﮔ";
								break;
							case 2: 
								result = "ﮓ";
								break;
							case 3: 
								result = "ﮕ";
								break;
							case 4: 
								result = "ﮒ";
								break;
						}
						break;
					case 22: 
						switch (Index)
						{
							case 1: 
								result = "ﻟ";
								break;
							case 2: 
								result = "ﻞ";
								break;
							case 3: 
								result = "ﻠ";
								break;
							case 4: 
								result = "ﻝ";
								break;
						}
						break;
					case 23: 
						switch (Index)
						{
							case 1: 
								result = "ﻣ";
								break;
							case 2: 
								result = "ﻢ";
								break;
							case 3: 
								result = "ﻤ";
								break;
							case 4: 
								result = "ﻡ";
								break;
						}
						break;
					case 24: 
						switch (Index)
						{
							case 1: 
								result = "ﻧ";
								break;
							case 2: 
								result = "ﻦ";
								break;
							case 3: 
								result = "ﻨ";
								break;
							case 4: 
								result = "ﻥ";
								break;
						}
						break;
					case 25: 
						switch (Index)
						{
							case 1: 
								result = "ﻭ";
								break;
							case 2: 
								result = "ﻮ";
								break;
							case 3: 
								result = "ﻮ";
								break;
							case 4: 
								result = "ﻭ";
								break;
						}
						break;
					case 26: 
						switch (Index)
						{
							case 1: 
								result = "ﻋ";
								break;
							case 2: 
								result = "ﻊ";
								break;
							case 3: 
								result = "ﻌ";
								break;
							case 4: 
								result = "ﻉ";
								break;
						}
						break;
					case 27: 
						switch (Index)
						{
							case 1: 
								result = "ﻏ";
								break;
							case 2: 
								result = "ﻎ";
								break;
							case 3: 
								result = "ﻐ";
								break;
							case 4: 
								result = "ﻍ";
								break;
						}
						break;
					case 28: 
						switch (Index)
						{
							case 1: 
								result = "ﻓ";
								break;
							case 2: 
								result = "ﻒ";
								break;
							case 3: 
								result = "ﻔ";
								break;
							case 4: 
								result = "ﻑ";
								break;
						}
						break;
					case 29: 
						switch (Index)
						{
							case 1: 
								result = "ﻗ";
								break;
							case 2: 
								result = "ﻖ";
								break;
							case 3: 
								result = "ﻘ";
								break;
							case 4: 
								result = "ﻕ";
								break;
						}
						break;
					case 30: 
						switch (Index)
						{
							case 1: 
								result = "ﻫ";
								break;
							case 2: 
								result = "ﻪ";
								break;
							case 3: 
								result = "ﻬ";
								break;
							case 4: 
								result = "ﻩ";
								break;
						}
						break;
					case 31: 
						switch (Index)
						{
							case 1: 
								result = "ﻳ";
								break;
							case 2: 
								result = "ﻰ";
								break;
							case 3: 
								result = "ﻴ";
								break;
							case 4: 
								result = "ﻯ";
								break;
						}
						break;
					case 32: 
						switch (Index)
						{
							case 1: 
								result = "ﺁ";
								break;
							case 2: 
								result = "ﺂ";
								break;
							case 3: 
								result = "ﺂ";
								break;
							case 4: 
								result = "ﺁ";
								break;
						}
						break;
				}
			}
			return result;
		}
		/// <summary>
		/// Rewrites only the direct children in aForm.Controls; controls nested inside containers
		/// are left alone. It is not idempotent: on a second call the shaped glyphs are no longer
		/// keys and are copied one by one, so their order is reversed back.
		/// </summary>
		public static void  IniControlText (System.Windows.Forms.Form aForm)
		{
			for (int index = 0; index < aForm.Controls.Count; index++)
			{
				aForm.Controls[index].Text = IniWord(aForm.Controls[index].Text);
			}
		}
	}
}
/// <summary>
/// Holds the three lookup tables shared by every call. Each stays null until the method that uses
/// it first runs.
/// </summary>
class LetterTables
{
	/// <summary>
	/// Filled by NeedLeftJoin; it maps one-character strings to int indexes 0 to 24.
	/// </summary>
	internal static Hashtable LeftJoinLetters;
	/// <summary>
	/// Filled by NeedRightJoin; it maps one-character strings to int indexes 0 to 32.
	/// </summary>
	internal static Hashtable RightJoinLetters;
	/// <summary>
	/// Filled by IniChar; its int indexes 0 to 32 select the case blocks that hold the four glyph
	/// forms.
	/// </summary>
	internal static Hashtable ShapeLetters;
}
