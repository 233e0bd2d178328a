/*
 * Lays out a parent's child controls in a grid that starts at StartPoint and fills each row left
 * to right before moving down. Add places each new control at NowPoint and then advances NowPoint,
 * while RightBottomPoint grows to cover everything placed so far. ReDraw and ReDraw2 reset both
 * points and lay out ControlList again from the start. Delete calls ReDraw so the remaining
 * controls close the gap. Each placement is wrapped in InitAdd(true) and InitAdd(false), which
 * turn the parent's AutoScroll off and then back on.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace quadaDex
{
    /// <summary>
    /// 列表迭代处理方法迭
    /// 横向或纵向排列 可设置 在间距和换行 编辑等功能
    /// </summary>
    public class ListX
    {
        #region 信息

        /// <summary>
        /// Container that receives the controls; InitAdd changes scrolling only when it is a Form,
        /// Panel or TabPage.
        /// </summary>
        private Control parent = null;
        /// <summary>
        /// Controls in placement order; a control's index here is what Delete(int) takes, and index
        /// mod MaxColCount gives its column in ReDraw.
        /// </summary>
        public List<Control> ControlList { get; private set; } = new List<Control>();
        private int _maxColCount = 1;
        public int MaxColCount
        {
            get
            {
                // Zero or negative values read as 1, so the modulo in ReDraw and Add never divides
                // by zero and such a list becomes one column.
                return _maxColCount > 0 ? _maxColCount : 1;
            }
            set { _maxColCount = value; }
        }
        public System.Drawing.Point StartPoint { get; private set; } = new System.Drawing.Point(0, 0);//开始添加坐标
        /// <summary>
        /// Where the next control goes; after each placement it moves right by width plus spaceX,
        /// or back to StartPoint.X one row lower.
        /// </summary>
        public System.Drawing.Point NowPoint { get; private set; } = new System.Drawing.Point(0, 0);//当前添加坐标
        /// <summary>
        /// Far corner of the area covered so far; each pass only ever grows it, one axis at a time.
        /// </summary>
        public System.Drawing.Point RightBottomPoint { get; private set; } = new System.Drawing.Point(0, 0);//当前添加坐标

        /// <summary>
        /// Gaps added between rows (spaceY) and between columns (spaceX).
        /// </summary>
        public int spaceY = 0;
        public int spaceX = 0;
        /// <summary>
        /// Margin kept free at the parent's right edge, used only by ReDraw2 when deciding to wrap.
        /// </summary>
        public int RightSpace = 20;
        
        #endregion

        /// <summary>
        /// Placement starts at (0,0) because the point properties default there.
        /// </summary>
        public ListX(Control _parent)
        {
            parent = _parent;            
        }
        public ListX(Control _parent,int x,int y)
        {
            parent = _parent;
            StartPoint = new System.Drawing.Point(x, y);
            NowPoint=StartPoint;
            RightBottomPoint=StartPoint;
        }
        /// <summary>
        /// Places every control on a fixed column count, and each row step uses the height of the
        /// row's last control. With MaxColCount 2, StartPoint (0,0), spaceX and spaceY 5 and 50x20
        /// controls: index 0 goes to (0,0), index 1 to (55,0) and index 2 to (0,25).
        /// </summary>
        public void ReDraw()
        {
            NowPoint = StartPoint;
            RightBottomPoint = StartPoint;
            InitAdd(true);
            for (int i = 0; i < ControlList.Count; i++)
            {
                int mod = i % MaxColCount;
                if (i == 0)
                {
                    // NowPoint was just reset to StartPoint, so the first control lands there in
                    // either branch.
                    ControlList[i].Location = new System.Drawing.Point(StartPoint.X, StartPoint.Y);
                }
                else
                {
                    ControlList[i].Location = NowPoint;
                }
                // Width and height are checked separately so each axis keeps its own maximum.
                if (RightBottomPoint.X < NowPoint.X + ControlList[i].Width)
                {
                    RightBottomPoint = new System.Drawing.Point(NowPoint.X + ControlList[i].Width, RightBottomPoint.Y);
                }
                if (RightBottomPoint.Y < NowPoint.Y + ControlList[i].Height)
                {
                    RightBottomPoint = new System.Drawing.Point(RightBottomPoint.X, NowPoint.Y + ControlList[i].Height);
                }
                if (mod == MaxColCount - 1)//已到行末
                {
                    NowPoint = new System.Drawing.Point(StartPoint.X, NowPoint.Y +spaceY+ ControlList[i].Height);
                }
                else//继续后排
                {
                    NowPoint = new System.Drawing.Point(NowPoint.X +spaceX+ ControlList[i].Width, NowPoint.Y);
                }
            }
            InitAdd(false);
        }
        /// <summary>
        /// Wraps on either the column count or the parent's width, and moves down by the tallest
        /// control in the row (nowMaxY) rather than the last one's height.
        /// </summary>
        public void ReDraw2()
        {
            NowPoint = StartPoint;
            RightBottomPoint = StartPoint;
            InitAdd(true);

            int nowMaxX = 0;
            int nowMaxY = 0;
            int nowNum = 0; 
            for (int i = 0; i < ControlList.Count; i++)
            {
                if (ControlList[i].Width > nowMaxX)
                {
                    nowMaxX=ControlList[i].Width;
                }
                if (ControlList[i].Height > nowMaxY)
                {
                    nowMaxY = ControlList[i].Height;
                }    
                if (i == 0)
                {
                    ControlList[i].Location = new System.Drawing.Point(StartPoint.X, StartPoint.Y);
                }
                else
                {
                    ControlList[i].Location = NowPoint;
                }
                if (RightBottomPoint.X < NowPoint.X + ControlList[i].Width)
                {
                    RightBottomPoint = new System.Drawing.Point(NowPoint.X + ControlList[i].Width, RightBottomPoint.Y);
                }
                if (RightBottomPoint.Y < NowPoint.Y + ControlList[i].Height)
                {
                    RightBottomPoint = new System.Drawing.Point(RightBottomPoint.X, NowPoint.Y + ControlList[i].Height);
                }
                // nowNum is the current control's position in its row, so with MaxColCount 3 the
                // third control (nowNum 2) ends the row.
                if (nowNum >= MaxColCount-1)//已到行末
                {
                    NowPoint = new System.Drawing.Point(StartPoint.X, NowPoint.Y +spaceY+ nowMaxY);
                    nowMaxX = 0;
                    nowMaxY = 0;
                    nowNum = 0;
                }
                else//继续后排
                {
                    // Ends the row early if another control of the same width would reach
                    // RightSpace from the parent's right edge. Example: parent width 300,
                    // RightSpace 20, NowPoint.X 150, spaceX 10 and width 60 give 280 >= 280, so
                    // the row ends.
                    if (NowPoint.X + spaceX + ControlList[i].Width + ControlList[i].Width>=parent.Width-RightSpace)
                    {
                        nowNum = 0;
                        NowPoint = new System.Drawing.Point(StartPoint.X, NowPoint.Y + spaceY + nowMaxY);
                        nowMaxX = 0;
                        nowMaxY = 0;
                    }
                    else
                    {
                        nowNum++;
                        NowPoint = new System.Drawing.Point(NowPoint.X + spaceX + ControlList[i].Width, NowPoint.Y);
                    }
                    
                }
            }
            InitAdd(false);
        }
        
        /// <summary>
        /// Turns AutoScroll off when isInit is true and on when it is false; every other parent
        /// type is left as it is.
        /// </summary>
        public void InitAdd(bool isInit)
        {
            if (parent is Form)
            {
                (parent as Form).AutoScroll =!isInit;
            }
            else if(parent is Panel)
            {
                (parent as Panel).AutoScroll = !isInit;
            }
            else if (parent is TabPage)
            {
                (parent as TabPage).AutoScroll = !isInit;
            }
        }

        /// <summary>
        /// Places ctl at NowPoint without moving the others, then advances NowPoint by ctl's own
        /// size. mod comes from the count before ctl is added, so with MaxColCount 2 the second
        /// control (count 1, mod 1) ends its row. Returns the new count, which is ctl's index plus
        /// one.
        /// </summary>
        public int Add(Control ctl)
        {
            InitAdd(true);
            ctl.Parent = parent;
            int mod = ControlList.Count % MaxColCount;
            ctl.Location = NowPoint;
            parent.Controls.Add(ctl);
            ControlList.Add(ctl);
            InitAdd(false);
            if (RightBottomPoint.X < NowPoint.X + ctl.Width)
            {
                RightBottomPoint = new System.Drawing.Point(NowPoint.X + ctl.Width, RightBottomPoint.Y);
            }
            if (RightBottomPoint.Y < NowPoint.Y + ctl.Height)
            {
                RightBottomPoint = new System.Drawing.Point(RightBottomPoint.X, NowPoint.Y + ctl.Height);
            }
            if (mod == MaxColCount - 1)//已到行末
            {
                NowPoint = new System.Drawing.Point(StartPoint.X, NowPoint.Y +spaceY+ ctl.Height);
            }
            else//继续后排
            {
                NowPoint = new System.Drawing.Point(NowPoint.X +spaceX+ ctl.Width, NowPoint.Y);
            }
            return ControlList.Count;
        }
        /// <summary>
        /// Takes the control off the parent and out of the list, then lays out the rest with ReDraw
        /// so they move into the freed spot. An index out of range throws from the list access.
        /// </summary>
        public void Delete(int index)
        {   
            parent.Controls.Remove(ControlList[index]);
            ControlList.RemoveAt(index);
            ReDraw();
            if (ControlList.Count==0)
            {
                NowPoint = StartPoint;
                RightBottomPoint = StartPoint;
            }
        }        
        /// <summary>
        /// Finds ctl by reference; List.Remove leaves the list as it is when ctl is not in it, and
        /// the rest are still laid out again.
        /// </summary>
        public void Delete(Control ctl)
        {
            ControlList.Remove(ctl);
            parent.Controls.Remove(ctl);
            ReDraw();
            if (ControlList.Count == 0)
            {
                NowPoint = StartPoint;
                RightBottomPoint = StartPoint;
            }
        }
        /// <summary>
        /// Removes every child of the parent, including any not added through this list, and puts
        /// both points back at StartPoint.
        /// </summary>
        public void Clear()
        {
            parent.Controls.Clear();
            ControlList.Clear();
            NowPoint = StartPoint;
            RightBottomPoint = StartPoint;
        }
    }
}
