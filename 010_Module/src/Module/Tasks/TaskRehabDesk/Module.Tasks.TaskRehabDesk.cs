/*
 * Holds one piece of a 3D layout: its kind, one of Start, Wall, Way or Target, and the
 * ModelVisual3D that draws it; ToString prints only the kind.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using WindowsRehabMovement;
using FrameworkClasses.Common;
using FrameworkClasses.TaskBase;
using SensorsBaseApp.Commun;

namespace Module.Tasks.TaskRehabDesk
{
    public class OneItem
    {
        public enum EnumPieceType
        {
            /// <summary>
            /// None is the value of pieceType until a kind is assigned.
            /// </summary>
            None,
            Start,
            Wall,
            Way,
            Target,
        }

        public EnumPieceType pieceType = EnumPieceType.None;
        public ModelVisual3D ptrModelVisual = null;

        public override string ToString()
        {
            return "Type = " + pieceType;
        }
    }

}
