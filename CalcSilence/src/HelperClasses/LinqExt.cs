/*
 * Returns the zero-based position of the first element matching the predicate, stopping at that
 * match.
 */
using System;
using System.Collections.Generic;

namespace CalcSilence.HelperClasses
{
  public static class LinqExt
  {
    public static int IndexOf<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate)
    {
      int idx = 0;
      foreach (var item in source)
      {
        if (predicate(item)) return idx;
        idx++;
      }
      // An empty sequence or no match gives -1.
      return -1;
    }
  }
}
