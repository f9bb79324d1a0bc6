/*
 * A LayoutGroup that places its children in a grid during the vertical layout pass. It picks rows
 * and columns from the fit type, derives the cell size from the parent rect minus padding and
 * spacing, and then places children row by row. The horizontal and vertical set methods are empty,
 * so all placement happens here.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlexibleGridLayout : LayoutGroup
{
    public int rows;
    public int columns;
    public Vector2 cellSize;
    public Vector2 spacing;
    public FitType fitType;
    public bool fitX;
    public bool fitY;

    protected override void Start()
    {
        base.Start();
        CalculateLayoutInputVertical();
    }

    public override void CalculateLayoutInputVertical()
    {
        base.CalculateLayoutInputHorizontal();

        // Uniform, Width and Height force both fit flags on and start from a square grid. For
        // example, 7 children gives a square root of about 2.65, so 3 rows and 3 columns.
        if (fitType == FitType.Width || fitType == FitType.Height || fitType == FitType.Uniform)
        {
            fitX = true;
            fitY = true;

            float squareRoot = Mathf.Sqrt(transform.childCount);
            rows = Mathf.CeilToInt(squareRoot);
            columns = Mathf.CeilToInt(squareRoot);
        }

        // Width keeps the square column count and recomputes rows: 7 children in 3 columns gives
        // ceil(7/3) = 3. FixedColumns uses the inspector value, which must be positive because it
        // is divided by here and below.
        if (fitType == FitType.Width || fitType == FitType.FixedColumns)
        {
            rows = Mathf.CeilToInt(transform.childCount / (float)columns);
        }
        // Height and FixedRows recompute the columns from the rows in the same way, so rows must
        // be positive.
        if (fitType == FitType.Height || fitType == FitType.FixedRows)
        {
            columns = Mathf.CeilToInt(transform.childCount / (float)rows);
        }

        float parentWidth = rectTransform.rect.width;
        float parentHeight = rectTransform.rect.height;

        // Example: a width of 300, 3 columns, spacing.x of 10 and no padding gives 100 - 6.67 =
        // 93.33.
        float cellWidth = (parentWidth / columns) - ((spacing.x / columns) * 2) - (padding.left / (float)columns) - (padding.right / (float)columns);
        float cellHeight = (parentHeight / rows) - ((spacing.y / rows) * 2) - (padding.top / (float)rows) - (padding.bottom / (float)rows);

        cellSize.x = fitX ? cellWidth : cellSize.x;
        cellSize.y = fitY ? cellHeight : cellSize.y;

        int columnCount = 0;
        int rowCount = 0;

        // The grid counts above use transform.childCount, but placement walks rectChildren. With 3
        // columns, i = 4 lands in row 1, column 1.
        for (int i = 0; i < rectChildren.Count; i++)
        {
            rowCount = i / columns;
            columnCount = i % columns;
      

            var item = rectChildren[i];

            var xPos = (cellSize.x * columnCount) + (spacing.x * columnCount) + padding.left;
            var yPos = (cellSize.y * rowCount) + (spacing.y * rowCount) + padding.top;

            SetChildAlongAxis(item, 0, xPos, cellSize.x);
            SetChildAlongAxis(item, 1, yPos, cellSize.y);
        }
    }

    public override void SetLayoutHorizontal()
    {
    }

    public override void SetLayoutVertical()
    {
    }

    public enum FitType
    {
        Uniform,
        Height,
        Width,
        FixedRows,
        FixedColumns
    }
}
