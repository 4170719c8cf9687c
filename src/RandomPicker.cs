using System;
using System.Collections.Generic;
using System.Linq;

using RalroRa;

/// <summary>   Picks random items from lists. </summary>
internal static class RandomPicker
{
  /// <summary>   The random. </summary>
  private static readonly Random random = new Random();

  /// <summary>   Random take. </summary>
  /// <exception cref="ArgumentNullException">    Thrown when one or more required arguments are
  ///                                             null. </exception>
  /// <param name="list"> the list. </param>
  /// <param name="count">    Number of. </param>
  /// <returns>   The random. </returns>
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static List<string> TakeRandom(List<string> list, int count)
  {
    switch (list)
    {
      case null:
        throw new ArgumentNullException(ErrorResourceManager.GetString(ResourceKeys.RandomTakeExceptionEmptyList));
      case { Count: 0 }:
      case var _ when count == 0:
        return new List<string>();
      case var _ when count >= list.Count:
        return new List<string>(list);
      default:
        return list.OrderBy(x => random.Next()).ToList().Take(count)
          .ToList();
    }
  }
}
