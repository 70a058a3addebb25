/*
 * Describes a tree as a model that yields children by path and raises change events. TreePath
 * names a node by the chain of nodes from the root, and the event argument types carry the path
 * and the affected children.
 */
using System;
using System.Collections;

namespace TreeViewControl.Tree
{
    /// <summary>The data behind a tree: the children of a node, and whether a node has none.</summary>
    public interface ITreeModel
    {
        IEnumerable GetChildren(TreePath treePath);
        bool IsLeaf(TreePath treePath);

        event EventHandler<TreeModelEventArgs> NodesChanged;
        event EventHandler<TreeModelEventArgs> NodesInserted;
        event EventHandler<TreeModelEventArgs> NodesRemoved;
        event EventHandler<TreePathEventArgs> StructureChanged;
    }

    /// <summary>The nodes from the root down to one node; the empty path stands for the root.</summary>
    public class TreePath
    {
        private readonly object[] fullPath;

        public TreePath(params object[] path)
        {
            // A null array or no arguments both give the empty path, which is the root.
            fullPath = path ?? new object[0];
        }

        public TreePath(TreePath parent, object node)
        {
            // Copies the parent's nodes and appends one, so the parent path stays unchanged.
            fullPath = new object[parent.fullPath.Length + 1];
            Array.Copy(parent.fullPath, fullPath, parent.fullPath.Length);
            fullPath[fullPath.Length - 1] = node;
        }

        public object[] FullPath
        {
            get { return fullPath; }
        }

        public object LastNode
        {
            // Null for the root path.
            get { return fullPath.Length > 0 ? fullPath[fullPath.Length - 1] : null; }
        }

        public bool IsEmpty()
        {
            return fullPath.Length == 0;
        }
    }

    public class TreePathEventArgs : EventArgs
    {
        public TreePathEventArgs(TreePath path)
        {
            Path = path;
        }

        public TreePath Path { get; private set; }
    }

    public class TreeModelEventArgs : TreePathEventArgs
    {
        /// <summary>
        /// Path holds the parent of the changed nodes; Children lists the nodes themselves.
        /// </summary>
        public TreeModelEventArgs(TreePath parent, object[] children) : base(parent)
        {
            Children = children;
        }

        public object[] Children { get; private set; }
    }
}
