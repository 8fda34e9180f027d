/*
 * Describes a value range from 0 to int.MaxValue that nests copies of itself. Each node's Children
 * holds one deeper node until level 6, which has none.
 */
using System;
namespace Sytato.DataTypes
{
    public sealed class AuthorHierarchyValueRange : NumericHierarchyValueRangeBase
    {
    	private int m_nLevel;

    	public AuthorHierarchyValueRange(int nLevel)
    	{
    		this.m_nLevel = nLevel;
    	}

    	public override int FirstValue
    	{
    		get
    		{
    			return 0;
    		}
    	}

    	public override int LastValue
    	{
    		get
    		{
    			// Equal to int.MaxValue, so every level covers all non-negative ints.
    			return 2147483647;
    		}
    	}

    	public override NumericHierarchyValueRangeCollection Children
    	{
    		get
    		{
                // For example, level 5 yields one child at level 6, while level 6 or higher
                // returns null, ending the chain; each read builds new objects.
                if( this.m_nLevel < 6 )
                    return new NumericHierarchyValueRangeCollection(new AuthorHierarchyValueRange[] { new AuthorHierarchyValueRange(this.m_nLevel + 1) });
                
                return null;
    		}
    	}

    	public override NumericHierarchyValueRangeFlags Flags
    	{
    		get
    		{
    			return NumericHierarchyValueRangeFlags.None;
    		}
    	}
    }
}
