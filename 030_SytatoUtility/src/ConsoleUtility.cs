namespace Sytato.Utility
{
    using System;
    using System.Security;

    /// <summary>
    /// Utility class to read inputs from the command prompt
    /// </summary>
    public static class ConsoleUtility
    {
        /// <summary>
        /// Read a password from the Console using a technique similar to ReadLine()
        /// but hide the characters or display an asterisk for each character inputted 
        /// until the Enter key is pressed.
        /// </summary>
        /// <param name="showAsterisks">If true, shows the asterisks when characters are inputted.</param>
        public static SecureString ReadPassword(bool showAsterisks)
        {
            var pwd = new System.Security.SecureString();
            while (true)
            {
                // Passing true stops the key from being echoed, so only the asterisks can appear.
                ConsoleKeyInfo i = Console.ReadKey(true);
                switch (i.Key)
                {
                    case ConsoleKey.Enter:
                        return pwd;
                    case ConsoleKey.Backspace:
                        {
                            // A backspace on an empty buffer is ignored, so the cursor never moves
                            // back over the prompt.
                            if (pwd.Length <= 0)
                                continue;

                            pwd.RemoveAt(pwd.Length - 1);
                            if (!showAsterisks)
                                continue;

                            // Moves back, overwrites the asterisk with a space, then moves back
                            // again.
                            Console.Write("\b \b");
                            continue;
                        }
                    default:
                        // Every key other than Enter or Backspace is appended, including arrow and
                        // Tab keys, as their KeyChar.
                        pwd.AppendChar(i.KeyChar);
                        if (showAsterisks)
                            Console.Write("*");
                        continue;
                }
            }
        }
    }
}
