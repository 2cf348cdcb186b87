using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Elrevia.Studio.ToolsAPI;

/// <summary>
/// Interface used to modify search paths in the IDE
/// </summary>
[ComVisible(true),
Guid("756DF4C9-B22A-4095-866D-89E437B88750")]
public interface IOTASearchPaths
{
  /// <summary>Add a path to the search paths.</summary>
  void Add(string path);
  /// <summary>Remove a path from the search paths.</summary>
  void Remove(string path);
  /// <summary>Clear the search paths.</summary>
  void Clear();
  /// <summary>The amount of search paths available from the indexer.</summary>
  int Count { get; }
  /// <summary>String indexer that can be used to list the different search path directories.</summary>
  [IndexerName("Items")]
  string this[int index] { get; }
  /// <summary>This returns the expanded search path as a number of concatenated
  /// fully qualified path, one for each path which is specified in p.</summary>
  string ExpandedSearchPath( int index );
}
