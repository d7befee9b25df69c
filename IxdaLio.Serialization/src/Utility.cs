using System;
using System.ComponentModel;

namespace IxdaLio.Serialization
{
  #region class Utility
  /// <summary>
  /// Utility class.
	/// </summary>
  [Description("Utility class.")]
  public sealed class Utility
  {
    #region constructors
    /// <summary>
    /// Constructor.
    /// </summary>
    [Description("Constructor.")]
    private Utility()
    {
    }
    #endregion

    #region public static methods
    /// <summary>
    /// Tests a test string against a wildcard pattern.
    /// </summary>
    [Description("Tests a test string against a wildcard pattern.")]
    public static bool WildcardMatch(string test,string pattern)
    {
      // Appending a null terminator to both strings lets the recursion detect the end of each
      // without length checks; this assumes neither input already contains a '\0', since one would
      // end the match early.
      return WildcardMatch(test + '\0',0,pattern + '\0',0);
    }
    #endregion

    #region private static methods
    /// <summary>
    /// Tests a test string against a wildcard pattern.
    /// </summary>
    [Description("Tests a test string against a wildcard pattern.")]
    private static bool WildcardMatch(string test,int testIndex,string pattern,int patternIndex)
    {
      // does the pattern character equal the test character?
      if (Char.ToLower(pattern[patternIndex]) == Char.ToLower(test[testIndex]))
      {
        // yes, if the test character is the null terminator...
        if (test[testIndex] == '\0')
        {
          // we're done, we found a match
          return true;
        }

        // otherwise increment both test and pattern indexes and recurse
        return WildcardMatch(test,++testIndex,pattern,++patternIndex);
      }
      else
      {
        // check for null terminator in test character
        if (test[testIndex] == '\0')
        {
          // too bad! if the last pattern chracter is a wildcard,
          // this match will get validated when it recurses below.
          return pattern[patternIndex] == '*' && WildcardMatch(test,testIndex,pattern,patternIndex + 1);
        }

        // if the pattern character is a question mark...
        if (pattern[patternIndex] == '?')
        {
          // we don't care about the test character
          return WildcardMatch(test,++testIndex,pattern,++patternIndex);
        }

        // if the pattern character is a wildcard...
        if (pattern[patternIndex] == '*')
        {
          // if we're at the end of the pattern, return true
          if (pattern[++patternIndex] != '\0')
          {
            // Try the rest of the pattern at every remaining test position, so "*" can absorb zero
            // or more characters; for "a*c" against "abbc" the star is tried at offsets 1, 2 and
            // 3.
            while (test[testIndex] != '\0')
            {
              // The post-increment passes the current position and then advances, so each attempt
              // starts one character later than the last.
              if (WildcardMatch(test,testIndex++,pattern,patternIndex))
              {
                return true;
              }
            }
          }
          else
          {
            // A trailing "*" matches whatever is left of the test string, including nothing.
            return true;
          }
        }
      }

      // otherwise, we failed
      return false;
    }
    #endregion
  }
  #endregion
}
