using System;
using System.Collections.Generic;

namespace Sytato.DigitalLibrary
{
   /// <summary>
   /// Holds the start and end markuop containing the segmented text
   /// </summary>
   public class ResourceSentenceBoundaryData
   {
      /// <summary>
      /// The top markup of the sentence data
      /// </summary>
      public int Start;

      /// <summary>
      /// The bottom of the sentence data
      /// </summary>
      public int End;

      /// <summary>
      /// All the phrases in the sentence 
      /// </summary>
      public List<Tuple<int, int>> Phrases;

      /// <summary>
      /// Default constructor
      /// </summary>
      public ResourceSentenceBoundaryData()
      {
         // -1 marks a boundary that has not been set yet. Phrases starts empty and never null.
         Start = -1;
         End = -1;
         Phrases = new List<Tuple<int, int>>();
      }
   }
}
