/*
 * Declares panel delegates, move and touch kinds, box position data, media and program details,
 * and the interface through which list items are updated.
 */
using UnityEngine;
using System.Collections.Generic;
using VrPlayer.Input;
using VrPlayer.Front;

namespace VrPlayer.UGUI
{
    public delegate void PanelEvent();

    public enum MoveType
    {
        Drop,
        Drag
    }

    /// <summary>
    /// Declared without a modifier, BoxInfo is internal, so PositionUpdated must be internal too; a
    /// public delegate cannot expose it.
    /// </summary>
    struct BoxInfo
    {
        public Vector3 left;
        public Vector3 right;
        public Vector3 pos;
        public bool used;
    }

    internal delegate void PositionUpdated(BoxInfo info);

    public delegate void NotifyDirChanged(params string[] args);

    public enum TouchType
    {
        Exit,
        Enter
    }

    public delegate void ProgramInfoChanged();

    /// <summary>
    /// The lists are references: a default MediaInfo has null lists, and copies of the struct share
    /// the same list objects.
    /// </summary>
    public struct MediaInfo
    {
        public string name;
        public string videoFormat;
        public float frameRate;
        public string resolution;
        public List<string> tracks;
        public List<string> subts;
    }

    public struct ProgramInfo
    {
        public string path;
        public bool complete;
    }

    public interface IItemInterface
    {
        void UpdateItem(GameObject item, object v);
    }
}
