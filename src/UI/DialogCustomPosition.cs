/*
 * Holds a dialog position as a pair of integers, which ToSetting turns into a two-element array of
 * keywords or numbers. Each axis holds either a pixel offset or one of the sentinel constants. The
 * four static instances cover the corners and cannot change, because Left and Top are set only in
 * the constructor.
 */
namespace Garvilor.Dnn.JQuery.UI
{
    public class DialogCustomPosition
    {
        public int Left { get; private set; }
        public int Top { get; private set; }

        /// <summary>
        /// The sentinels share the int range with real offsets. AlignLeft and AlignTop are both 0,
        /// so an offset of 0 is written as "left" or "top". AlignCenter is int.MinValue on either
        /// axis.
        /// </summary>
        public const int AlignLeft = 0;
        public const int AlignRight = int.MaxValue;
        public const int AlignTop = 0;
        public const int AlignBottom = int.MaxValue;
        public const int AlignCenter = int.MinValue;

        public static readonly DialogCustomPosition TopLeft = new DialogCustomPosition(AlignLeft, AlignTop);
        public static readonly DialogCustomPosition TopRight = new DialogCustomPosition(AlignRight, AlignTop);
        public static readonly DialogCustomPosition BottomLeft = new DialogCustomPosition(AlignLeft, AlignBottom);
        public static readonly DialogCustomPosition BottomRight = new DialogCustomPosition(AlignRight, AlignBottom);

        public DialogCustomPosition(int left, int top)
        {
            Left = left;
            Top = top;
        }

        /// <summary>
        /// new DialogCustomPosition(AlignCenter, 40) gives ["center", 40], and TopRight gives
        /// ["right", "top"].
        /// </summary>
        public object[] ToSetting()
        {
            var setting = new object[2];
            switch (Left)
            {
                case AlignLeft:
                    setting[0] = "left";
                    break;
                case AlignRight:
                    setting[0] = "right";
                    break;
                case AlignCenter:
                    setting[0] = "center";
                    break;
                default:
                    setting[0] = Left;
                    break;
            }
            switch (Top)
            {
                case AlignTop:
                    setting[1] = "top";
                    break;
                case AlignBottom:
                    setting[1] = "bottom";
                    break;
                case AlignCenter:
                    setting[1] = "center";
                    break;
                default:
                    setting[1] = Top;
                    break;
            }
            return setting;
        } 
    }
}
