/*
 * Holds one node of a timing tree. Each node counts its starts and accumulates stopwatch time
 * across them, and its children are the timers started beneath it. The parent link fixes Level at
 * construction. ElapsedMilliseconds treats the node with no parent as an aggregate that sums its
 * children recursively, instead of reading its own stopwatch. The tree is built and linked only
 * through internal members.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace CyroTro.Utils
{
	/// <summary>
	/// Um cronômetro: quantas vezes foi iniciado e o tempo somado de todas as vezes. Os filhos
	/// são os cronômetros iniciados enquanto ele corria. A raiz (Index 0) soma o tempo dos filhos.
	/// </summary>
	public class ChronographData
	{
		private string _id;
		private int _index;
		private int _level;
		private ChronographData _parent;
		private int _calls;
		private Stopwatch _watch = new Stopwatch();
		private List<ChronographData> _children = new List<ChronographData>();

		internal ChronographData(string id, int index, ChronographData parent)
		{
			_id = id;
			_index = index;
			_parent = parent;
			// Depth is computed once from the parent: the root is 0, a direct child is 1, and its
			// child is 2.
			_level = parent == null ? 0 : parent.Level + 1;
		}

		public string ID
		{
			get { return _id; }
		}

		public int Index
		{
			get { return _index; }
		}

		public int Level
		{
			get { return _level; }
		}

		internal ChronographData Parent
		{
			get { return _parent; }
		}

		internal bool IsRunning
		{
			get { return _watch.IsRunning; }
		}

		internal void Start()
		{
			// Every Start counts a call. Stopwatch.Start on a watch that is already running does
			// not reset it, so time keeps accumulating across starts.
			_calls++;
			_watch.Start();
		}

		internal void Stop()
		{
			_watch.Stop();
		}

		internal ChronographData FindChild(string id)
		{
			foreach (ChronographData child in _children)
				if (child.ID == id)
					return child;
			return null;
		}

		internal void AddChild(ChronographData child)
		{
			_children.Add(child);
		}

		public int TotalCalls()
		{
			return _calls;
		}

		public long ElapsedMilliseconds()
		{
			// Only the parentless root sums its direct children. For example, children with 120 ms
			// and 80 ms give 200 ms.
			if (_parent != null)
				return _watch.ElapsedMilliseconds;
			long total = 0;
			foreach (ChronographData child in _children)
				total += child.ElapsedMilliseconds();
			return total;
		}

		public double ElapsedSeconds()
		{
			return ElapsedMilliseconds() / 1000.0;
		}

		public double ElapsedMinutes()
		{
			return ElapsedMilliseconds() / 60000.0;
		}

		public List<ChronographData> GetChildreen()
		{
			// Returns a copy, so callers cannot add to or remove from the node's own list.
			return new List<ChronographData>(_children);
		}
	}
}
