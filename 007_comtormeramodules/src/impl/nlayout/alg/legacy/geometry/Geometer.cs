using System;

namespace com.tormera.modules.impl.nlayout.alg.legacy.geometry
{

/// <summary>
/// A collection of routines used to rearrange the elements of the diagram in the case of conflicts.
/// The <code>mayCombine</code> methods check whether two diagram elements are too close,
/// the <code>shift...</code> methods move an element in a given direction to resolve the overlap.
/// </summary>
public sealed class Geometer
	{
	private int nLinesSpace;
	private int nRectanglesSpace;
	private int nGRectanglesSpace;

	public const int UnknownDirection = 0;
	public const int UpDirection = 1;
	public const int DownDirection = 2;
	public const int LeftDirection = 3;
	public const int RightDirection = 4;

	private CrossPermitter myCrossPermitter;

	public CrossPermitter CrossPermitter
		{
		get
			{
			return myCrossPermitter;
			}
		set
			{
			myCrossPermitter = value;
			}
		}

	private ConflictIgnorer myConflictIgnorerBefore;
	private ConflictIgnorer myConflictIgnorerAfter;

	public ConflictIgnorer ConflictIgnorerBefore
		{
		get
			{
			return myConflictIgnorerBefore;
			}
		set
			{
			myConflictIgnorerBefore = value;
			}
		}
	public ConflictIgnorer ConflictIgnorerAfter
		{
		get
			{
			return myConflictIgnorerAfter;
			}
		set
			{
			myConflictIgnorerAfter = value;
			}
		}

	private Point myPoint = new Point(0, 0, null);
	private Line myLine = new Line(0, 0, 0, 0, null);
	private Rectangle myRectangle = new Rectangle(0, 0, 0, 0, null);
	private GRectangle myGRectangle = new GRectangle(0, 0, 0, 0, 0.0, 0.0, null);

	public Geometer(Optioner optioner)
		{
		nLinesSpace = optioner.nLinesSpace;
		nRectanglesSpace = optioner.nRectanglesSpace;
		nGRectanglesSpace = optioner.nIconsSpace;
		}



	/// <summary>
	/// Resolves the overlap of a segment end and a rectangle.
	/// The point is to be shifted and <code>direction</code> parameter is used
	/// to provide the only unique solution of the overlap resolution problem;
	/// we may shift p1 up, down, left or right.
	/// </summary>
	/// <param name="p1">the point to be shifted</param>
	/// <param name="p2">the fixed other end of the segment</param>
	/// <param name="rect">the rectangle</param>
	/// <param name="direction">shift direction: up, down, left or right</param>
	public void shiftOnePointForOK(Point p1, Point p2, Rectangle rect, int direction)
		{
		//Инициализация кооринат точек и прямоугольника (по следующему принципу:
		//первая координата - координата поперек перемещения, вторая - вдоль),
		//а также координаты ограничительной прямой proper и внешних углов
		int p1_x, p1_y;
		// All four directions are reduced to the upward case: coordinates are swapped and/or
		// negated so that the shift always lowers the second coordinate, and the result is mapped
		// back at the end.
		int p2_x, p2_y;
		int p3_x, p3_y;
		int p4_x, p4_y;
		// proper is the edge line of the rectangle grown by nRectanglesSpace on the side the point
		// moves toward; p3 and p4 are the two outer corners on that line.
		int proper;
		switch (direction)
			{
			case UpDirection:
				//Конечные точки отрезка
				p1_x = p1.X; p1_y = p1.Y;
				p2_x = p2.X; p2_y = p2.Y;
				//Ограничительный прямоугольник
				proper = rect.Top - nRectanglesSpace;
				p3_x = rect.Left - nRectanglesSpace;
				p3_y = proper;
				p4_x = rect.Right + nRectanglesSpace;
				p4_y = proper;
				break;
			case DownDirection:
				//Конечные точки отрезка
				p1_x = p1.X; p1_y = -p1.Y;
				p2_x = p2.X; p2_y = -p2.Y;
				//Ограничительный прямоугольник
				proper = -rect.Bottom - nRectanglesSpace;
				p3_x = rect.Left - nRectanglesSpace;
				p3_y = proper;
				p4_x = rect.Right + nRectanglesSpace;
				p4_y = proper;
				break;
			case LeftDirection:
				//Конечные точки отрезка
				p1_x = p1.Y; p1_y = p1.X;
				p2_x = p2.Y; p2_y = p2.X;
				//Ограничительный прямоугольник
				proper = rect.Left - nRectanglesSpace;
				p3_x = rect.Top - nRectanglesSpace;
				p3_y = proper;
				p4_x = rect.Bottom + nRectanglesSpace;
				p4_y = proper;
				break;
			case RightDirection:
				//Конечные точки отрезка
				p1_x = p1.Y; p1_y = -p1.X;
				p2_x = p2.Y; p2_y = -p2.X;
				//Ограничительный прямоугольник
				proper = -rect.Right - nRectanglesSpace;
				p3_x = rect.Top - nRectanglesSpace;
				p3_y = proper;
				p4_x = rect.Bottom + nRectanglesSpace;
				p4_y = proper;
				break;
			default:
				throw new SystemException("GEOM001");
			}

		//Переменная для хранения новой координаты сдвигаемой точки
		int shiftPoint;
		// When the moving end lies outside the corner span, the new position is found where the
		// segment from p2 through the relevant outer corner meets the vertical through p1, so the
		// segment just grazes the corner.
		if (p1_x <= p3_x)
			{
			//Случай, когда сдвигаемый конец лежит левее левого внешнего угла
			if (p2_y <= p3_y)//другой конец лежит выше или на уровне внешних углов
				shiftPoint = calculateIntersectionWithVertical(p2_x, p2_y, p3_x, p3_y, p1_x);
			else //другой конец лежит ниже внешних углов
				shiftPoint = calculateIntersectionWithVertical(p2_x, p2_y, p4_x, p4_y, p1_x);
			}
		else if (p1_x >= p4_x)
			{
			//Случай, когда сдвигаемый конец лежит правее правого внешнего угла
			if (p2_y <= p3_y)//другой конец лежит выше или на уровне внешних углов
				shiftPoint = calculateIntersectionWithVertical(p2_x, p2_y, p4_x, p4_y, p1_x);
			else
				shiftPoint = calculateIntersectionWithVertical(p2_x, p2_y, p3_x, p3_y, p1_x);
			}
		else
			{
			//Сдвигаемый конец лежит между левым и правым внешними углами
			if (p2_y <= p3_y)//другой конец выше или на уровне внешних углов
				shiftPoint = p3_y;
			else //другой конец ниже внешних углов
				{
				if (p2_x <= p3_x)//если дальний конец левее левого внешнего угла, то отрезок будет пересекать вертикаль, проходящую через левый угол
					shiftPoint = calculateIntersectionWithVertical(p2_x, p2_y, p3_x, p3_y, p1_x);
				else if (p2_x >= p4_x)//если дальний конец правее правого внешнего угла, то отрезок будет пересекать вертикаль, проходящую через правый угол
					shiftPoint = calculateIntersectionWithVertical(p2_x, p2_y, p4_x, p4_y, p1_x);
				else
					shiftPoint = p3_y;
				}
			}
		// One more unit beyond the boundary, so the point ends strictly outside the grown
		// rectangle and the strict-inequality checks in mayCombine pass.
		shiftPoint--;


		// If the computed position is not strictly above p1 the shift would move the point the
		// wrong way or not at all, which this method treats as unsolvable.
		if (shiftPoint >= p1_y)
			{
			//Case: p2 intersects with a rectangle but p1 doesn't. Unreal
			throw new CannotShiftException();
			}

		//Возвращаяем координаты к исходным и перемещаем точку
		switch (direction)
			{
			// Undoes the transform from the start: Down and Right negate back, Left and Right swap
			// back.
			case UpDirection: p1.Y = shiftPoint; break;
			case DownDirection: p1.Y = -shiftPoint; break;
			case LeftDirection: p1.X = shiftPoint; break;
			case RightDirection: p1.X = -shiftPoint; break;
			}
		}


	/// <summary>
	/// Resolves the overlap of a segment end and a generalized rectangle.
	/// The point is to be shifted and <code>direction</code> parameter is used
	/// to provide the only unique solution of the overlap resolution problem;
	/// we may shift p1 up, down, left or right.
	/// </summary>
	/// <param name="p1">the point to be shifted</param>
	/// <param name="p2">the fixed other end of the segment</param>
	/// <param name="grect">the generalized rectangle</param>
	/// <param name="direction">shift direction: up, down, left or right</param>
	public void shiftOnePointForOK(Point p1, Point p2, GRectangle grect, int direction)
		{
		// The point is cleared by shifting against a box grown by this amount on each side,
		// because the overload it calls adds nRectanglesSpace again, so the total margin is
		// nGRectanglesSpace; with 10 and 4 the box grows by 6 and the call adds 4 more.
		int desiredSpace = nGRectanglesSpace - nRectanglesSpace;

		// Uses the largest width and height the generalized rectangle can cover, so a rotated box
		// is cleared as if it were its bounding box.
		myRectangle.setCoords(grect.Left - desiredSpace, grect.Top - desiredSpace,
			grect.calculateMaxWidth() + 2 * desiredSpace,
			grect.calculateMaxHeight() + 2 * desiredSpace,
			null);

		shiftOnePointForOK(p1, p2, myRectangle, direction);
		}


	/// <summary>
	/// Resolves the overlap of a segment end and another point.
	/// The point is to be shifted and <code>direction</code> parameter is used
	/// to provide the only unique solution of the overlap resolution problem;
	/// we may shift p1 up, down, left or right.
	/// </summary>
	/// <param name="p1">the point to be shifted</param>
	/// <param name="p2">the fixed other end of the segment</param>
	/// <param name="p3"> the other point (for the first point to move away from it)</param>
	/// <param name="direction">shift direction: up, down, left or right</param>
	public void shiftOnePointForOK(Point p1, Point p2, Point p3, int direction)
		{
		// The point p3 becomes a square of side 2 * desiredSpace around it; with the rectangle
		// margin the called overload adds, the shifted end stays about nLinesSpace away from p3
		// along each axis.
		int desiredSpace = nLinesSpace - nRectanglesSpace;
		myRectangle.setCoords(p3.X - desiredSpace, p3.Y - desiredSpace, 2 * desiredSpace, 2 * desiredSpace, null);
		shiftOnePointForOK(p1, p2, myRectangle, direction);
		}


	/// <summary>
	/// Resolves the overlap of two points.
	/// The point is to be shifted and <code>direction</code> parameter is used
	/// to provide the only unique solution of the overlap resolution problem;
	/// we may shift the point up, down, left or right.
	/// </summary>
	/// <param name="p1">the point to be shifted</param>
	/// <param name="p2">the fixed point</param>
	/// <param name="direction">shift direction: up, down, left or right</param>
	public void shiftPointForOK(Point p1, Point p2, int direction)
		{
		//Инициализация координат
		int p1_x, p1_y;
		int p2_x, p2_y;
		switch (direction)
			{
			case UpDirection:
				//Конечные точки отрезка
				p1_x = p1.X; p1_y = p1.Y;
				p2_x = p2.X; p2_y = p2.Y;
				break;
			case DownDirection:
				//Конечные точки отрезка
				p1_x = p1.X; p1_y = -p1.Y;
				p2_x = p2.X; p2_y = -p2.Y;
				break;
			case LeftDirection:
				//Конечные точки отрезка
				p1_x = p1.Y; p1_y = p1.X;
				p2_x = p2.Y; p2_y = p2.X;
				break;
			case RightDirection:
				//Конечные точки отрезка
				p1_x = p1.Y; p1_y = -p1.X;
				p2_x = p2.Y; p2_y = -p2.X;
				break;
			default:
				throw new SystemException("GEM002");
			}

		// Places p1 on the circle of radius nLinesSpace around p2 at the same cross coordinate. If
		// the cross distance already reaches nLinesSpace the square root argument is zero or
		// negative; a negative one gives NaN.
		int shiftY = p2_y - (int) Math.Ceiling(Math.Sqrt(nLinesSpace * nLinesSpace - (p1_x - p2_x) * (p1_x - p2_x)));//подъем

		// A result not strictly above p1 means no upward move is needed or possible, so it fails
		// instead of moving the point back.
		if (shiftY >= p1_y)
			{
			throw new SystemException("GEOM003");
			}

		//Возвращаяем координаты к исходным и перемещаем точку
		switch (direction)
			{
			case UpDirection: p1.Y = shiftY; break;
			case DownDirection: p1.Y = -shiftY; break;
			case LeftDirection: p1.X = shiftY; break;
			case RightDirection: p1.X = -shiftY; break;
			}
		}


	/// <summary>
	/// Resolves the overlap of a point and a line.
	/// The point is to be shifted and <code>direction</code> parameter is used
	/// to provide the only unique solution of the overlap resolution problem;
	/// we may shift the point up, down, left or right.
	/// </summary>
	/// <param name="p">the point to be shifted</param>
	/// <param name="line">the line which overlaps with a point</param>
	/// <param name="direction">shift direction: up, down, left or right</param>
	public void shiftPointForOK(Point p, Line line, int direction)
		{
		//Инициализация координат
		int p_x, p_y;
		int l1_x, l1_y;
		int l2_x, l2_y;
		switch (direction)
			{
			case UpDirection:
				//Точка
				p_x = p.X; p_y = p.Y;
				//Концы отрезка
				l1_x = line.X1; l1_y = line.Y1;
				l2_x = line.X2; l2_y = line.Y2;
				break;
			case DownDirection:
				//Точка
				p_x = p.X; p_y = -p.Y;
				//Концы отрезка
				l1_x = line.X1; l1_y = -line.Y1;
				l2_x = line.X2; l2_y = -line.Y2;
				break;
			case LeftDirection:
				//Точка
				p_x = p.Y; p_y = p.X;
				//Концы отрезка
				l1_x = line.Y1; l1_y = line.X1;
				l2_x = line.Y2; l2_y = line.X2;
				break;
			case RightDirection:
				//Точка
				p_x = p.Y; p_y = -p.X;
				//Концы отрезка
				l1_x = line.Y1; l1_y = -line.X1;
				l2_x = line.Y2; l2_y = -line.X2;
				break;
			default:
				throw new SystemException("GEOM004");
			}
		//Новая координата точки вычисляется ниже разными
		//способами, в зависимости от расположения точек
		int shiftMyY;
		// For a vertical segment the point is lifted to nLinesSpace above its upper end, measured
		// along the circle around that end.
		if (l1_x == l2_x)//если отрезок вертикальный
			{
			int root_y = Math.Min(l1_y, l2_y);
			shiftMyY = root_y - (int) Math.Ceiling(Math.Sqrt(nLinesSpace * nLinesSpace - (p_x - l1_x) * (p_x - l1_x)));//подъем
			}
		else
			{
			//Случай, когда вершина отрезка l1 левее
			int root_x, root_y;
			int corner_x, corner_y;
			if (l1_x < l2_x)
				{
				root_x = l1_x; root_y = l1_y;
				corner_x = l2_x; corner_y = l2_y;
				}
			else
				{
				//Случай, когда вершина отрезка l2 левее
				root_x = l2_x; root_y = l2_y;
				corner_x = l1_x; corner_y = l1_y;
				}

			int delta_x = (root_x - corner_x);
			int delta_y = (root_y - corner_y);
			// Scales the segment vector to length nLinesSpace, so (down_x, down_y) is a normal of
			// that length; the segment is offset along it to get the boundary the point must
			// clear.
			double ctg = (double) nLinesSpace / Math.Sqrt(delta_x * delta_x + delta_y * delta_y); //регулирующий множитель, чтобы перемещение было фиксированного расстояния
			int down_x = -(int) Math.Round(ctg * (double) (delta_y), MidpointRounding.AwayFromZero); //приращения проекций составляющих этого перемещения на оси абсцисс и ординат
			// Floor rather than rounding keeps the offset line at least nLinesSpace away in the
			// shifting direction.
			int down_y = (int) Math.Floor(ctg * (double) (delta_x));
			int shift_root_x = root_x + down_x;
			int shift_root_y = root_y + down_y;

			int shift_corner_x = corner_x + down_x;
			int shift_corner_y = corner_y + down_y;

			// Past either end of the offset segment the boundary is the circle of radius
			// nLinesSpace around the nearer end.
			if (p_x < shift_root_x)
				{
				//Случай, когда p левее сдвинутого отрезка
				shiftMyY = root_y - (int) Math.Ceiling(Math.Sqrt(nLinesSpace * nLinesSpace - (p_x - root_x) * (p_x - root_x)));
				}
			else if (p_x > shift_corner_x)
				{
				//Случай, когда p правее сдвинутого отрезка
				shiftMyY = corner_y - (int) Math.Ceiling(Math.Sqrt(nLinesSpace * nLinesSpace - (p_x - corner_x) * (p_x - corner_x)));
				}
			else//случай, когда горизонтальная координата p попадает между концами сдвинутого отрезка
				{
				// The extra minus one here plus the decrement below place the point two units
				// beyond the offset line in this case.
				shiftMyY = calculateIntersectionWithVertical(shift_root_x, shift_root_y, shift_corner_x, shift_corner_y, p_x) - 1;
				}
			}

		shiftMyY--;
		// Unlike the other shift methods this one does not throw: it logs and moves the point one
		// unit, so callers always get some movement.
		if (shiftMyY >= p_y)
			{
			System.Console.Out.WriteLine("Cannot resolve shift: " + System.Convert.ToString(shiftMyY) + " " + System.Convert.ToString(p_y));//выдает ошибку, но расчет продолжает
			shiftMyY = p_y - 1;
			}

		//Возвращаяем координаты к исходным и перемещаем точку
		switch (direction)
			{
			case UpDirection: p.Y = shiftMyY; break;
			case DownDirection: p.Y = -shiftMyY; break;
			case LeftDirection: p.X = shiftMyY; break;
			case RightDirection: p.X = -shiftMyY; break;
			}
		}

	/// <summary>
	/// Resolves the overlap of a point and a generalized rectangle.
	/// The point is to be shifted and <code>direction</code> parameter is used
	/// to provide the only unique solution of the overlap resolution problem;
	/// we may shift the point up, down, left or right.
	/// </summary>
	/// <param name="p">the point to be shifted</param>
	/// <param name="grect">the generalized rectangle which overlaps with a point</param>
	/// <param name="direction">shift direction: up, down, left or right</param>
	public void shiftPointForOK(Point p, GRectangle grect, int direction)
		{
		// Up and Down return directly while Left and Right break out of the switch; both end the
		// method with the point placed exactly on the margin line.
		switch (direction)
			{
			case UpDirection:
				{
				int proper = grect.Top - nGRectanglesSpace; //Верхняя внешняя прямая
				// The point must be strictly inside the margin on the moving side; a point already
				// on or past the line throws.
				if (p.Y <= proper)
					{
					throw new System.SystemException("GEOM005");//Точка лежит выше внешней верхней прямой
					}
				p.Y = proper;
				return;
				}
			case DownDirection:
				{
				int proper = grect.Bottom + nGRectanglesSpace; //Нижняя внешняя прямая
				if (p.Y >= proper)
					{
					throw new System.SystemException("GEOM006");//Точка лежит ниже внешней нижней прямой
					}
				p.Y = proper;
				return;
				}
			case LeftDirection:
				{
				int proper = grect.Left - nGRectanglesSpace; //Левая внешняя прямая
				if (p.X <= proper)
					{
					throw new System.SystemException("GEOM007");//Точка лежит левее левой внешей прямой
					}
				p.X = proper;
				break;
				}
			case RightDirection:
				{
				int proper = grect.Right + nGRectanglesSpace; //Правая внешняя прямая
				if (p.X >= proper)
					{
					throw new System.SystemException("GEOM008");//Точка лежит правее правой внешней прямой
					}
				p.X = proper;
				break;
				}
			default:
				throw new System.SystemException("GEOM009");
			}
		}


	/// <summary>
	/// This method should be used if point p1 has sufficient bias with p2 but the segment still crosses the line.
	/// The point is to be shifted and <code>direction</code> parameter is used
	/// to provide the only unique solution of the overlap resolution problem;
	/// we may shift the point up, down, left or right.
	/// </summary>
	/// <param name="p1">the point to be moved</param>
	/// <param name="p2">the fixed other end of the segment</param>
	/// <param name="line">the line which the segment overlaps with</param>
	/// <param name="direction">shift direction: up, down, left or right</param>
	public void shiftOnePointForNotCross(Point p1, Point p2, Line line, int direction)
		{
		//Инициализация координат отрезка и линии
		int p1_x, p1_y;
		int p2_x, p2_y;
		int l1_x, l1_y;
		int l2_x, l2_y;
		switch (direction)
			{
			case UpDirection:
				//Конечные точки отрезка
				p1_x = p1.X; p1_y = p1.Y;
				p2_x = p2.X; p2_y = p2.Y;
				//Конечные точки линии
				l1_x = line.X1; l1_y = line.Y1;
				l2_x = line.X2; l2_y = line.Y2;
				break;
			case DownDirection:
				//Конечные точки отрезка
				p1_x = p1.X; p1_y = -p1.Y;
				p2_x = p2.X; p2_y = -p2.Y;
				//Конечные точки линии
				l1_x = line.X1; l1_y = -line.Y1;
				l2_x = line.X2; l2_y = -line.Y2;
				break;
			case LeftDirection:
				//Конечные точки отрезка
				p1_x = p1.Y; p1_y = p1.X;
				p2_x = p2.Y; p2_y = p2.X;
				//Конечные точки линии
				l1_x = line.Y1; l1_y = line.X1;
				l2_x = line.Y2; l2_y = line.X2;
				break;
			case RightDirection:
				//Конечные точки отрезка
				p1_x = p1.Y; p1_y = -p1.X;
				p2_x = p2.Y; p2_y = -p2.X;
				//Конечные точки линии
				l1_x = line.Y1; l1_y = -line.X1;
				l2_x = line.Y2; l2_y = -line.X2;
				break;
			default:
				throw new SystemException("GEOM010");
			}

		//Переменная для хранения новой координаты сдвигаемой точки
		int shiftMyX;
		if (l1_x == l2_x)
			{
			//Случай, когда линия l - вертикальна
			int root_y = Math.Min(l1_y, l2_y);
			if (p1_x == p2_x)
				shiftMyX = root_y;
			else
				shiftMyX = calculateIntersectionWithVertical(p2_x, p2_y, l1_x, root_y, p1_x);
			}
		else
			{
			int root_x, root_y;
			int corner_x, corner_y;
			if (l1_x < l2_x)
				{
				root_x = l1_x; root_y = l1_y;
				corner_x = l2_x; corner_y = l2_y;
				}
			else
				{
				root_x = l2_x; root_y = l2_y;
				corner_x = l1_x; corner_y = l1_y;
				}
			// If the fixed end p2 lies on or below the line within its span, no move of p1 alone
			// can keep the segment from crossing, so the method throws.
			if (root_x <= p2_x && p2_x <= corner_x)//если вертикаль через p2 пересекает линию
				{
				//проверяем: лежит ли p2 ниже линии
				int testStr_y = calculateIntersectionWithVertical(l1_x, l1_y, l2_x, l2_y, p2_x);
				if (testStr_y <= p2_y)
					{
					//Случай, когда p2 пересекает
					throw new CannotShiftException(); //"p2 intersects with a line"
					}
				}
			// int.MaxValue marks that the vertical through p1 misses the line, which forces the
			// branch below that routes the segment around an end of the line.
			shiftMyX = int.MaxValue;
			if (root_x <= p1_x && p1_x <= corner_x)//если вертикаль через p1 пересекает линию
				shiftMyX = calculateIntersectionWithVertical(l1_x, l1_y, l2_x, l2_y, p1_x);
			if (shiftMyX > p1_y)
				{
				// When p1 and p2 lie on the same side relative to the line's span the segment is
				// turned around the nearer end; otherwise the end it must pass is chosen by where
				// the segment now meets the vertical through l1.
				if ((p1_x < root_x && p2_x <= corner_x) || (p2_x < root_x && p1_x <= corner_x))
					{
					shiftMyX = calculateIntersectionWithVertical(p2_x, p2_y, root_x, root_y, p1_x);
					}
				else if ((p1_x > corner_x && p2_x >= root_x) || (p2_x > corner_x && p1_x >= root_x))
					{
					shiftMyX = calculateIntersectionWithVertical(p2_x, p2_y, corner_x, corner_y, p1_x);
					}
				else
					{
					//Выбираем, через какой конец линии должен пройти отрезок
					int testStr_Y = calculateIntersectionWithVertical(p1_x, p1_y, p2_x, p2_y, l1_x);
					if (testStr_Y >= l1_y)
						{
						shiftMyX = calculateIntersectionWithVertical(p2_x, p2_y, l1_x, l1_y, p1_x);
						}
					else
						{
						shiftMyX = calculateIntersectionWithVertical(p2_x, p2_y, l2_x, l2_y, p1_x);
						}
					}
				}
			}

		// One unit beyond the computed position so the segment passes strictly clear of the line
		// end.
		shiftMyX--;//небольшое перемещение, чтобы захватить начало
		if (shiftMyX >= p1_y)
			{
			throw new CannotShiftException();
			}

		//Возвращаяем координаты к исходным и перемещаем точку
		switch (direction)
			{
			case UpDirection: p1.Y = shiftMyX; break;
			case DownDirection: p1.Y = -shiftMyX; break;
			case LeftDirection: p1.X = shiftMyX; break;
			case RightDirection: p1.X = -shiftMyX; break;
			}
		}


	/// <summary>
	/// Line overlaps the point. This method performs the shift of a line to resolve this overlap.
	/// </summary>
	/// <param name="line">the line to be moved</param>
	/// <param name="p">the point which overlaps the line</param>
	/// <param name="direction">shift direction: up, down, left or right</param>
	public void shiftLineForOK(Line line, Point p, int direction)
		{
		// The line moves by the opposite of the shift a copy of the point would need to clear the
		// line, so the point itself is never changed.
		int direction1;
		//Перевернем направление перемещения: сдвигаем точку от линии в обратную сторону
		switch (direction)
			{
			case UpDirection:
				direction1 = DownDirection;
				break;
			case DownDirection:
				direction1 = UpDirection;
				break;
			case LeftDirection:
				direction1 = RightDirection;
				break;
			case RightDirection:
				direction1 = LeftDirection;
				break;
			default:
				throw new SystemException("GEOM011");
			}

		//Перетаскиваем копию точки в требуемое место
		myPoint.setCoords(p.X, p.Y, null);
		shiftPointForOK(myPoint, line, direction1);

		//Перемещаем всю линию
		int shift_x = myPoint.X - p.X;
		int shift_y = myPoint.Y - p.Y;
		// Moving the line by the negated point shift gives the same relative separation as moving
		// the point.
		line.shift(-shift_x, -shift_y);
		}


	/// <summary>
	/// This method should be used if line l1 has sufficient bias with line l2 but still crosses it.
	/// The line is to be shifted and <code>direction</code> parameter is used
	/// to provide the only unique solution of the overlap resolution problem;
	/// we may shift the line up, down, left or right.
	/// </summary>
	/// <param name="l1">the line to be moved</param>
	/// <param name="l2">the line which l1 overlaps with</param>
	/// <param name="direction">shift direction: up, down, left or right</param>
	public void shiftLineForNotCross(Line l1, Line l2, int direction)
		{
		//Инициализация координат
		int l1_x, l1_y;
		int l2_x, l2_y;
		int l3_x, l3_y;
		int l4_x, l4_y;
		switch (direction)
			{
			case UpDirection:
				//Конечные точки отрезка l1
				l1_x = l1.X1; l1_y = l1.Y1;
				l2_x = l1.X2; l2_y = l1.Y2;
				//Конечные точки отрезка l2
				l3_x = l2.X1; l3_y = l2.Y1;
				l4_x = l2.X2; l4_y = l2.Y2;
				break;
			case DownDirection:
				//Конечные точки отрезка l1
				l1_x = l1.X1; l1_y = -l1.Y1;
				l2_x = l1.X2; l2_y = -l1.Y2;
				//Конечные точки отрезка l2
				l3_x = l2.X1; l3_y = -l2.Y1;
				l4_x = l2.X2; l4_y = -l2.Y2;
				break;
			case LeftDirection:
				//Конечные точки отрезка l1
				l1_x = l1.Y1; l1_y = l1.X1;
				l2_x = l1.Y2; l2_y = l1.X2;
				//Конечные точки отрезка l2
				l3_x = l2.Y1; l3_y = l2.X1;
				l4_x = l2.Y2; l4_y = l2.X2;
				break;
			case RightDirection:
				//Конечные точки отрезка l1
				l1_x = l1.Y1; l1_y = -l1.X1;
				l2_x = l1.Y2; l2_y = -l1.X2;
				//Конечные точки отрезка l2
				l3_x = l2.Y1; l3_y = -l2.X1;
				l4_x = l2.Y2; l4_y = -l2.X2;
				break;
			default:
				throw new SystemException("GEOM012");
			}


		//Переменная для хранения shift_y
		int shift_y;
		// For a vertical l1 the shift lowers its upper end to where l2 is, or below l2 entirely
		// when both are vertical.
		if (l1_x == l2_x)
			{
			//Случай, когда отрезок l1 - вертикальный
			if (l3_x == l4_x)
				{
				//Случай, когда отрезок l2 вертикальный
				//Перескакиваем ниже
				shift_y = Math.Max(l3_y, l4_y) - Math.Min(l1_y, l2_y);
				}
			else
				{
				//Случай, когда отрезок l2 не вертикальный
				int test_y = calculateIntersectionWithVertical(l3_x, l3_y, l4_x, l4_y, l1_x);
				shift_y = test_y - Math.Min(l1_y, l2_y);
				}
			}
		else
			{
			//Случай, когда отрезок l1 - не вертикальный
			int delta_x = (l2_y - l1_y);
			int delta_y = (l1_x - l2_x);
			if (delta_y > 0)
				{
				delta_x = -delta_x;
				delta_y = -delta_y;
				}
			//(dx,dy) - нормаль к отрезку l1
			//Теперь с помощью произведения (dx,dy) на вектор отрезка l2 определяем, какой конец l2 брать
			int dir_test = delta_x * (l4_x - l3_x) + delta_y * (l4_y - l3_y);
			int root_x, root_y;
			if (dir_test > 0)
				{
				root_x = l4_x; root_y = l4_y;
				}
			else if (dir_test < 0)
				{
				root_x = l3_x; root_y = l3_y;
				}
			else
				{
				throw new SystemException("GEOM013");//Точка не определена - ошибка
				}
			int left_x;
			int left_y;
			int right_x;
			int right_y;
			if (l1_x < l2_x)
				{
				left_x = l1_x; left_y = l1_y;
				right_x = l2_x; right_y = l2_y;
				}
			else
				{
				left_x = l2_x; left_y = l2_y;
				right_x = l1_x; right_y = l1_y;
				}
			//Найдем вершину, с которой будем идти
			if (left_x <= root_x)
				{
				if (root_x <= right_x)//вертикаль через выбранный конец l2 пересекает отрезок l1
					{
					shift_y = root_y - calculateIntersectionWithVertical(l1_x, l1_y, l2_x, l2_y, root_x);
					}
				else
					{//идем из правого конца
					shift_y = calculateIntersectionWithVertical(l3_x, l3_y, l4_x, l4_y, right_x) - right_y;
					}
				}
			else
				{//идем из левого конца
				shift_y = calculateIntersectionWithVertical(l3_x, l3_y, l4_x, l4_y, left_x) - left_y;
				}
			}


		// One unit extra, then the shift must be negative, meaning l1 moves up in the transformed
		// frame; anything else throws.
		shift_y--;

		if (shift_y >= 0)
			{
			throw new SystemException("GEOM014");
			}

		switch (direction)
			{
			case UpDirection: l1.shift(0, shift_y); break;
			case DownDirection: l1.shift(0, -shift_y); break;
			case LeftDirection: l1.shift(shift_y, 0); break;
			case RightDirection: l1.shift(-shift_y, 0); break;
			}
		}


	/// <summary>
	/// Your may use this method to find y-coordinate of the intersection of a normal to axe Ox
	/// and a line going through two points (x1, y1) and (x2, y2).
	/// </summary>
	public static int calculateIntersectionWithVertical(int x1, int y1, int x2, int y2, int x)
		{
		// Integer division truncates toward zero, so results can be off by up to one unit from the
		// true intersection.
		int delta_x = x1 - x2;
		if (delta_x == 0)
			//Case: x1 == x2
			return y1 + 2;//потому что делить на 0 в математике не допустимо
		else return y1 + (x - x1) * (y1 - y2) / (delta_x);
		}


	/// <summary>
	/// Your may use this method to find x-coordinate of the intersection of a normal to axe Oy
	/// and a line going through two points (x1, y1) and (x2, y2).
	/// </summary>
	public static int calculateIntersectionWithHorizontal(int x1, int y1, int x2, int y2, int y)
		{
		int delta_y = (y1 - y2);
		if (delta_y == 0)
			//Case: y1 == y2
			return x1 + 2;
		else
			return x1 + (y - y1) * (x1 - x2) / delta_y;
		}


	/// <summary>
	/// Your may use this method to find y-coordinate of the intersection of a normal to axe Ox
	/// and a line going through two points (x1, y1) and (x2, y2).
	/// Same, as previous method but double type is used.
	/// </summary>
	public static double calculateIntersectionWithVertical(double x1, double y1, double x2, double y2, double x)
		{
		double delta_x = x1 - x2;
		if (delta_x == 0)
			//Case: x1 == x2
			return y1 + 2;
		else
			return y1 + (x - x1) * (y1 - y2) / (delta_x);
		}


	/// <summary>
	/// Your may use this method to find x-coordinate of the intersection of a normal to axe Oy
	/// and a line going through two points (x1, y1) and (x2, y2).
	/// Same, as previous method but double type is used.
	/// </summary>
	public static double calculateIntersectionWithHorizontal(double x1, double y1, double x2, double y2, double y)
		{
		double delta_y = (y1 - y2);
		if (delta_y == 0)
			//Case: y1 == y2
			return x1 + 2;
		else
			return x1 + (y - y1) * (x1 - x2) / delta_y;
		}


	/// <summary>
	/// Checks whether two lines overlap.
	/// </summary>
	public static bool lineCrossLine(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
		{
		int delta_x1 = x1 - x2;
		int delta_x2 = x4 - x3;
		int delta_x3 = x4 - x2;
		int delta_y1 = y1 - y2;
		int delta_y2 = y4 - y3;
		int delta_y3 = y4 - y2;
		// delta is the cross product of the two direction vectors; zero means parallel or
		// collinear, and collinear overlaps are reported as not crossing.
		int delta = delta_x1 * delta_y2 - delta_y1 * delta_x2;
		if (delta == 0)
			{
			return false; //Линии параллельны.В некоторых редких случаях это может означать,
			//что линии лежат на одной прямой, но мы на такое внимания обращать не будем
			}
		// t1 and t2 are the parameters along each segment; both within [0, 1] inclusive means the
		// segments meet, including touching at an end.
		double t1 = (double) (delta_y2 * delta_x3 - delta_x2 * delta_y3) / (double) (delta);
		if (t1 < 0 || t1 > 1)
			{
			return false;
			}

		double t2 = (double) (delta_x1 * delta_y3 - delta_y1 * delta_x3) / (double) (delta);
		if (t2 < 0 || t2 > 1)
			{
			return false;
			}
		return true;
		}


	/// <summary>
	/// Finds the point which is the intersection of two lines. If the intersection is empty, null is returned.
	/// </summary>
	public static Point calculateCrossPoint(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
		{
		int delta_x1 = x1 - x2;
		int delta_x2 = x4 - x3;
		int delta_x3 = x4 - x2;
		int delta_y1 = y1 - y2;
		int delta_y2 = y4 - y3;
		int delta_y3 = y4 - y2;
		int delta = delta_x1 * delta_y2 - delta_y1 * delta_x2;
		if (delta == 0)
			{
			return null; //Линии параллельны
			}
		double t1 = (double) (delta_y2 * delta_x3 - delta_x2 * delta_y3) / (double) (delta);
		if (t1 < 0 || t1 > 1)
			{
			return null;
			}

		double t2 = (double) (delta_x1 * delta_y3 - delta_y1 * delta_x3) / (double) (delta);
		if (t2 < 0 || t2 > 1)
			{
			return null;
			}

		// t1 weights (x1, y1), so t1 = 1 gives the first point and t1 = 0 gives the second.
		return new Point(
			(int) Math.Round(x1 * t1 + x2 * (1 - t1), MidpointRounding.AwayFromZero),
			(int) Math.Round(y1 * t1 + y2 * (1 - t1), MidpointRounding.AwayFromZero)
			);
		}


	/// <summary>
	/// Checks whether a line crosses or overlaps a rectangle.
	/// </summary>
	public static bool lineCrossRectangle(Line l, Rectangle r)
		{
		return lineCrossRectangle(l.X1, l.Y1, l.X2, l.Y2, r.Left, r.Top, r.Right, r.Bottom);
		}


	public static bool lineCrossRectangle(int x1, int y1, int x2, int y2,
	int left, int top, int right, int bottom)
		{
		//Коды положения концов относительно прямоугольника:
		//	-1 - не больше меньшей стороны, 0 - строго между сторонами, 1 - не меньше большей стороны
		int code_1y, code_1x, code_2y, code_2x;

		// Each end gets a code per axis: -1 on or before the lower side, 1 on or after the higher
		// side, 0 strictly inside. Points on the border count as outside.
		if (y1 <= top)
			{
			code_1y = -1;
			}
		else if (y1 >= bottom)
			{
			code_1y = 1;
			}
		else
			{
			code_1y = 0;
			}

		if (x1 <= left)
			{
			code_1x = -1;
			}
		else if (x1 >= right)
			{
			code_1x = 1;
			}
		else
			{
			code_1x = 0;
			}

		if (y2 <= top)
			{
			code_2y = -1;
			}
		else if (y2 >= bottom)
			{
			code_2y = 1;
			}
		else
			{
			code_2y = 0;
			}

		if (x2 <= left)
			{
			code_2x = -1;
			}
		else if (x2 >= right)
			{
			code_2x = 1;
			}
		else
			{
			code_2x = 0;
			}

		// A segment with both ends strictly inside is reported as not crossing; only a segment
		// leaving the rectangle counts.
		if (code_1y == 0 && code_1x == 0)
			{
			//Если исходная точка внутри - возвращаем подтверждение пересечения только в том случае,
			//когда вторая точка не внутри
			return (code_2y != 0 || code_2x != 0);
			}
		else if (code_2y == 0 && code_2x == 0)
			{
			//Вторая точка внутри, первая - снаружи
			return true;
			}

		// With equal vertical codes, only a pass straight through the middle band crosses; two
		// ends on the same outer side never do.
		if (code_1y == code_2y)
			{
			if (code_1y == 0 && code_1x != code_2x)
				{
				//Горизонтальный проход через прямоугольник
				return true;
				}
			}
		else if (code_1x == code_2x)
			{
			if (code_1x == 0)
				{
				//Вертикальный проход через прямоугольник
				return true;
				}
			}
		else
			{
			//Проверяем пересечение с каждой из сторон
			if (code_1x < 0 || code_2x < 0)
				{
				int tmp_y = calculateIntersectionWithVertical(x1, y1, x2,
					y2, left);
				if (top < tmp_y && tmp_y < bottom)
					{
					return true;
					}
				}
			if (code_1x > 0 || code_2x > 0)
				{
				int tmp_y = calculateIntersectionWithVertical(x1, y1, x2,
					y2, right);
				if (top < tmp_y && tmp_y < bottom)
					{
					return true;
					}
				}
			if (code_1y < 0 || code_2y < 0)
				{
				int tmp_x = calculateIntersectionWithHorizontal(x1, y1, x2,
					y2, top);
				if (left < tmp_x && tmp_x < right)
					{
					return true;
					}
				}
			if (code_1y > 0 || code_2y > 0)
				{
				int tmp_x = calculateIntersectionWithHorizontal(x1, y1, x2,
					y2,
					bottom);
				if (left < tmp_x && tmp_x < right)
					{
					return true;
					}
				}
			}
		return false;
		}


	public static Point calculateCrossPoint(Point p1, Point p2, Rectangle rect)
		{
		int p1_x = p1.X; int p1_y = p1.Y;
		int p2_x = p2.X; int p2_y = p2.Y;
		int proper1 = rect.Left;
		int proper2 = rect.Right;
		int proper3 = rect.Top;
		int proper4 = rect.Bottom;
		// Here the border is inclusive, unlike lineCrossRectangle; sides are tried in the order
		// left, right, top, bottom and the first hit is returned.
		bool p1in = (proper1 <= p1_x && p1_x <= proper2 && proper3 <= p1_y && p1_y <= proper4);

		//Вертикальная линия слева
		if ((p1_x < proper1 && p2_x >= proper1) || (p1in && p2_x < proper1))
			{
			int tmp_y = calculateIntersectionWithVertical(p1_x, p1_y, p2_x, p2_y, proper1);
			if (proper3 <= tmp_y && tmp_y <= proper4)
				{
				return new Point(proper1, tmp_y);
				}
			}
		//Вертикальная линия справа
		if ((p1_x > proper2 && p2_x <= proper2) || (p1in && p2_x > proper2))
			{
			int tmp_y = calculateIntersectionWithVertical(p1_x, p1_y, p2_x, p2_y, proper2);
			if (proper3 <= tmp_y && tmp_y <= proper4)
				{
				return new Point(proper2, tmp_y);
				}
			}
		//Горизонтальная линия сверху
		if ((p1_y < proper3 && p2_y >= proper3) || (p1in && p2_y < proper3))
			{
			int tmp_x = calculateIntersectionWithHorizontal(p1_x, p1_y, p2_x, p2_y, proper3);
			if (proper1 <= tmp_x && tmp_x <= proper2)
				{
				return new Point(tmp_x, proper3);
				}
			}
		//Горизонтальная линия снизу
		if ((p1_y > proper4 && p2_y <= proper4) || (p1in && p2_y > proper4))
			{
			int tmp_x = calculateIntersectionWithHorizontal(p1_x, p1_y, p2_x, p2_y, proper4);
			if (proper1 <= tmp_x && tmp_x <= proper2)
				{
				return new Point(tmp_x, proper4);
				}
			}
		return null;
		}


	/// <summary>
	/// Checks whether a line crosses or overlaps a generalized rectangle.
	/// </summary>
	public static bool lineCrossGRectangle(Line l, GRectangle grect)
		{
		int gr_x = grect.X;
		int gr_y = grect.Y;
		double gr_sin = grect.sin;
		double gr_cos = grect.cos;
		int l1_x, l1_y, l2_x, l2_y;
		// For a rotated rectangle the line is rotated about the corner (X, Y) into the rectangle's
		// own frame, then tested as an axis-aligned box of size w by h.
		if (gr_sin != 0.0 || gr_cos != 1.0)
			{
			int tmp_x1 = l.x1 - gr_x;
			int tmp_y1 = l.y1 - gr_y;
			int tmp_x2 = l.x2 - gr_x;
			int tmp_y2 = l.y2 - gr_y;
			l1_x = (int) Math.Round(gr_x + tmp_x1 * gr_cos + tmp_y1 * gr_sin, MidpointRounding.AwayFromZero);
			l1_y = (int) Math.Round(gr_y - tmp_x1 * gr_sin + tmp_y1 * gr_cos, MidpointRounding.AwayFromZero);
			l2_x = (int) Math.Round(gr_x + tmp_x2 * gr_cos + tmp_y2 * gr_sin, MidpointRounding.AwayFromZero);
			l2_y = (int) Math.Round(gr_y - tmp_x2 * gr_sin + tmp_y2 * gr_cos, MidpointRounding.AwayFromZero);
			}
		else
			{
			l1_x = l.X1;
			l1_y = l.Y1;
			l2_x = l.X2;
			l2_y = l.Y2;
			}
		return lineCrossRectangle(l1_x, l1_y, l2_x, l2_y, gr_x, gr_y, gr_x + grect.w, gr_y + grect.h);
		}


	public bool mayCombine(Element elem1, Element elem2)
		{
		// A before-ignorer can accept any pair without any geometric check; the after-ignorer is
		// only asked when the geometry rejected the pair.
		if (myConflictIgnorerBefore != null)
			{
			if (myConflictIgnorerBefore.ignoreConflict(elem1, elem2))
				{
				return true;
				}
			}

		bool answer = true;

		//Разбор вариантов наложений: точка и прямая, точка и точка, прямая и прямая и т.д.
		if (elem1 is Line)
			{
			if (elem2 is Line)
				{
				answer = this.mayCombine((Line) elem1, (Line) elem2);
				}
			else if (elem2 is Point)
				{
				answer = this.mayCombine((Line) elem1, (Point) elem2);
				}
			else if (elem2 is Rectangle)
				{
				answer = this.mayCombine((Line) elem1, (Rectangle) elem2);
				}
			else if (elem2 is GRectangle)
				{
				answer = this.mayCombine((Line) elem1, (GRectangle) elem2);
				}
			}
		else if (elem1 is Point)
			{
			if (elem2 is Line)
				{
				answer = this.mayCombine((Point) elem1, (Line) elem2);
				}
			else if (elem2 is Point)
				{
				answer = this.mayCombine((Point) elem1, (Point) elem2);
				}
			else if (elem2 is Rectangle)
				{
				answer = this.mayCombine((Point) elem1, (Rectangle) elem2);
				}
			else if (elem2 is GRectangle)
				{
				answer = this.mayCombine((Point) elem1, (GRectangle) elem2);
				}
			}
		else if (elem1 is Rectangle)
			{
			if (elem2 is Line)
				{
				answer = this.mayCombine((Rectangle) elem1, (Line) elem2);
				}
			else if (elem2 is Point)
				{
				answer = this.mayCombine((Rectangle) elem1, (Point) elem2);
				}
			else if (elem2 is Rectangle)
				{
				answer = this.mayCombine((Rectangle) elem1, (Rectangle) elem2);
				}
			else if (elem2 is GRectangle)
				{
				answer = this.mayCombine((Rectangle) elem1, (GRectangle) elem2);
				}
			}
		else if (elem1 is GRectangle)
			{
			if (elem2 is Line)
				{
				answer = this.mayCombine((GRectangle) elem1, (Line) elem2);
				}
			else if (elem2 is Point)
				{
				answer = this.mayCombine((GRectangle) elem1, (Point) elem2);
				}
			else if (elem2 is Rectangle)
				{
				answer = this.mayCombine((GRectangle) elem1, (Rectangle) elem2);
				}
			else if (elem2 is GRectangle)
				{
				answer = this.mayCombine((GRectangle) elem1, (GRectangle) elem2);
				}
			}
		else
			{
			// Only elem1 is checked for an unknown type; an unknown elem2 leaves answer true.
			throw new System.SystemException("GEOM015");
			}

		if (!answer && myConflictIgnorerAfter != null)
			{
			if (myConflictIgnorerAfter.ignoreConflict(elem1, elem2))
				{
				return true;
				}
			}
		return answer;
		}


	/// <summary>
	/// Checks whether two points may be located so close or not.
	/// </summary>
	/// <returns>True if the points may be so close, false otherwise</returns>
	private bool mayCombine(Point p1, Point p2)
		{
		int delta_x = p1.X - p2.X;
		// The single-axis checks are cheap early exits; the squared distance test below gives the
		// exact circle of radius nLinesSpace.
		if (Math.Abs(delta_x) >= nLinesSpace)
			{
			return true;
			}
		int delta_y = p1.Y - p2.Y;
		if (Math.Abs(delta_y) >= nLinesSpace)
			{
			return true;
			}
		if (delta_x * delta_x + delta_y * delta_y < nLinesSpace * nLinesSpace)
			{
			return false;
			}
		return true;
		}


	/// <summary>
	/// Checks whether a point may be located so close to a line  or not.
	/// </summary>
	/// <returns>True if the point may be so close to the line, false otherwise</returns>
	private bool mayCombine(Point p, Line l)
		{
		//Step 1
		int p_x = p.X;
		int p_y = p.Y;
		int l1_x = l.x1;
		int l1_y = l.y1;
		int l2_x = l.x2;
		int l2_y = l.y2;
		int l_delta_x = l2_x - l1_x;
		int l_delta_y = l2_y - l1_y;
		// Projection of p onto the line through l1 and l2, clamped to the segment; the coefficient
		// weights l1, so 1 is l1 and 0 is l2. A segment of zero length divides zero by zero.
		double crossCoefficient = (double) ((l2_x - p_x) * l_delta_x + (l2_y - p_y) * l_delta_y) / (double) (l_delta_x * l_delta_x + l_delta_y * l_delta_y);
		if (crossCoefficient < 0) crossCoefficient = 0;
		if (crossCoefficient > 1) crossCoefficient = 1;

		//Step 2
		int proper_x = (int) Math.Round(l1_x * crossCoefficient + l2_x * (1 - crossCoefficient), MidpointRounding.AwayFromZero);
		l_delta_x = proper_x - p_x;
		if (Math.Abs(l_delta_x) >= nLinesSpace)
			{
			return true;
			}

		int proper_y = (int) Math.Round(l1_y * crossCoefficient + l2_y * (1 - crossCoefficient), MidpointRounding.AwayFromZero);
		l_delta_y = proper_y - p_y;
		if (Math.Abs(l_delta_y) >= nLinesSpace)
			{
			return true;
			}
		if (l_delta_x * l_delta_x + l_delta_y * l_delta_y < nLinesSpace * nLinesSpace)
			{
			return false;
			}
		return true;
		}


	/// <summary>See that function above</summary>
	private bool mayCombine(Line l, Point p)
		{
		return this.mayCombine(p, l);
		}


	/// <summary>
	/// Checks whether two lines may be located so close or not.
	/// </summary>
	private bool mayCombine(Line l1, Line l2)
		{
		// Without a permitter every pair of lines is allowed, even crossing ones.
		if (myCrossPermitter == null)
			{
			return true;
			}
		if (!lineCrossLine(l1.x1, l1.y1, l1.x2, l1.y2, l2.x1, l2.y1, l2.x2, l2.y2))
			{
			return true;
			}
		return myCrossPermitter.permitCrossing(l1, l2);
		}


	/// <summary>
	/// Checks whether a point may be located so close to a rectangle or not.
	/// </summary>
	/// <returns>True if the point may be located so close, false otherwise</returns>
	private bool mayCombine(Point p, Rectangle r)
		{
		int p_x = p.X; int p_y = p.Y;
		// Strict inequalities: a point exactly nRectanglesSpace away from a side is allowed.
		if (r.Left - nRectanglesSpace < p_x && p_x < r.Right + nRectanglesSpace &&
			r.Top - nRectanglesSpace < p_y && p_y < r.Bottom + nRectanglesSpace)
			{
			return false;
			}
		return true;
		}


	/// <summary>See that function above</summary>
	private bool mayCombine(Rectangle r, Point p)
		{
		return this.mayCombine(p, r);
		}

	/// <summary>
	/// Checks whether a line may overlap a rectangle or not.
	/// </summary>
	/// <returns>True if the line may overlap a rectangle, false otherwise</returns>
	private bool mayCombine(Line l, Rectangle r)
		{
		return !lineCrossRectangle(l.X1, l.Y1, l.X2, l.Y2,
			r.Left - nRectanglesSpace, r.Top - nRectanglesSpace,
			r.Right + nRectanglesSpace, r.Bottom + nRectanglesSpace);
		}

	/// <summary>See that function above</summary>
	private bool mayCombine(Rectangle r, Line l)
		{
		return this.mayCombine(l, r);
		}


	/// <summary>
	/// Checks whether two rectangles may overlap  or not.
	/// </summary>
	/// <returns>True if the rectangles may overlap, false otherwise</returns>
	private bool mayCombine(Rectangle r1, Rectangle r2)
		{
		// The rectangles are allowed only when a gap of at least nRectanglesSpace exists along one
		// axis.
		if (r1.Left - r2.Right >= nRectanglesSpace)
			{
			return true;
			}
		if (r2.Left - r1.Right >= nRectanglesSpace)
			{
			return true;
			}
		if (r1.Top - r2.Bottom >= nRectanglesSpace)
			{
			return true;
			}
		if (r2.Top - r1.Bottom >= nRectanglesSpace)
			{
			return true;
			}
		return false;
		}

	/// <summary>
	/// Checks whether a point may overlap a generalized rectangle or not.
	/// </summary>
	/// <returns>True if the point may overlap a generalized rectangle, false otherwise</returns>
	private bool mayCombine(Point p, GRectangle grect)
		{
		int gr_x = grect.X;
		int gr_y = grect.Y;
		double gr_sin = grect.sin;
		double gr_cos = grect.cos;
		int p_x, p_y;
		// The point is rotated into the rectangle's frame and stored in the shared scratch point,
		// so p no longer refers to the caller's object.
		if (gr_sin != 0.0 || gr_cos != 1.0)
			{
			int tmpx = p.X - gr_x;
			int tmpy = p.Y - gr_y;
			p_x = (int) Math.Round(gr_x + tmpx * gr_cos + tmpy * gr_sin, MidpointRounding.AwayFromZero);
			p_y = (int) Math.Round(gr_y - tmpx * gr_sin + tmpy * gr_cos, MidpointRounding.AwayFromZero);
			myPoint.setCoords(p_x, p_y, p.Object);
			p = myPoint;
			}
		// nRectanglesSpace is swapped temporarily so the rectangle check uses the generalized
		// rectangle margin; it must be restored on every path, and an exception would leave it
		// swapped.
		int savedRectanglesSpace = this.nRectanglesSpace;
		this.nRectanglesSpace = this.nGRectanglesSpace;
		myRectangle.setCoords(gr_x, gr_y, grect.w, grect.h, null);
		bool result = mayCombine(p, myRectangle);
		this.nRectanglesSpace = savedRectanglesSpace;
		return result;
		}


	/// <summary>See that function above</summary>
	private bool mayCombine(GRectangle grect, Point p)
		{
		return this.mayCombine(p, grect);
		}

	/// <summary>
	/// Checks whether a line may overlap a generalized rectangle or not.
	/// </summary>
	/// <returns>True if the line may overlap a generalized rectangle, false otherwise</returns>
	private bool mayCombine(Line l, GRectangle grect)
		{
		// The margin is added around the corner before rotation, so the grown box is rotated about
		// a different point than the original.
		myGRectangle.setus(
			grect.Left - nGRectanglesSpace,
			grect.Top - nGRectanglesSpace,
			grect.Width + 2 * nGRectanglesSpace,
			grect.Height + 2 * nGRectanglesSpace,
			grect.Sin,
			grect.Cos,
			grect.Object
			);
		return !lineCrossGRectangle(l, myGRectangle);
		}


	/// <summary>See that function above</summary>
	private bool mayCombine(GRectangle grect, Line l)
		{
		return this.mayCombine(l, grect);
		}


	/// <summary>
	/// Checks whether a rectangle may overlap a generalized rectangle or not.
	/// </summary>
	/// <returns>True if the rectangle may overlap a generalized rectangle, false otherwise</returns>
	private bool mayCombine(Rectangle r, GRectangle grect)
		{
		// Uses the larger of the two margins so both elements get their required spacing.
		int larger = Math.Max(nRectanglesSpace, nGRectanglesSpace);
		if (grect.Left - r.Right >= larger)
			{
			return true;
			}
		if (r.Left - grect.Right >= larger)
			{
			return true;
			}
		if (grect.Top - r.Bottom >= larger)
			{
			return true;
			}
		if (r.Top - grect.Bottom >= larger)
			{
			return true;
			}
		// An unrotated generalized rectangle that failed the gap checks above overlaps.
		if (grect.sin == 0.0 && grect.cos == 1.0)
			{
			return false;
			}

		// nRectanglesSpace is raised to the larger margin while corners and sides are checked, and
		// restored before every return.
		int tmpSpace = this.nRectanglesSpace;
		this.nRectanglesSpace = larger;

		//Проверяем наложение для каждой вершины на rect
		int p_x = grect.calculateX1();
		int p_y = grect.calculateY1();
		myPoint.setCoords(p_x, p_y, null);
		// Each corner of the rotated rectangle is tested against r, then each side, so a side
		// crossing r without a corner inside is caught too.
		if (!mayCombine(myPoint, r))
			{
			this.nRectanglesSpace = tmpSpace;
			return false;
			}

		p_x = grect.calculateX2();
		p_y = grect.calculateY2();
		myPoint.setCoords(p_x, p_y, null);
		if (!mayCombine(myPoint, r))
			{
			this.nRectanglesSpace = tmpSpace;
			return false;
			}

		p_x = grect.calculateX3();
		p_y = grect.calculateY3();
		myPoint.setCoords(p_x, p_y, null);
		if (!mayCombine(myPoint, r))
			{
			this.nRectanglesSpace = tmpSpace;
			return false;
			}

		p_x = grect.calculateX4();
		p_y = grect.calculateY4();
		myPoint.setCoords(p_x, p_y, null);
		if (!mayCombine(myPoint, r))
			{
			this.nRectanglesSpace = tmpSpace;
			return false;
			}

		//Проверяем наложение для каждой стороны на rect

		p_x = grect.calculateX1();
		p_y = grect.calculateY1();
		int q_x = grect.calculateX2();
		int q_y = grect.calculateY2();
		myLine.setPoints(p_x, p_y, q_x, q_y, null);
		if (!mayCombine(myLine, r))
			{
			this.nRectanglesSpace = tmpSpace;
			return false;
			}

		myLine.setPoints(q_x, q_y, grect.calculateX3(), grect.calculateY3(), null);
		if (!mayCombine(myLine, r))
			{
			this.nRectanglesSpace = tmpSpace;
			return false;
			}

		myLine.setPoints(grect.calculateX3(), grect.calculateY3(), grect.calculateX4(), grect.calculateY4(), null);
		if (!mayCombine(myLine, r))
			{
			this.nRectanglesSpace = tmpSpace;
			return false;
			}

		myLine.setPoints(grect.calculateX4(), grect.calculateY4(), grect.calculateX1(), grect.calculateY1(), null);
		if (!mayCombine(myLine, r))
			{
			this.nRectanglesSpace = tmpSpace;
			return false;
			}

		this.nRectanglesSpace = tmpSpace;
		return true;
		}


	/// <summary>See that function above</summary>
	private bool mayCombine(GRectangle grect, Rectangle r)
		{
		return this.mayCombine(r, grect);
		}


	/// <summary>
	/// Checks whether two generalized rectangles may overlap or not
	/// </summary>
	/// <returns> True if the  generalized rectangles may overlap, false otherwise</returns>
	private bool mayCombine(GRectangle grect1, GRectangle grect2)
		{
		//First we transform coordinates of grect2 into the coordinate system of grect1
		double gr1_sin = grect1.sin;
		double gr1_cos = grect1.cos;
		double gr2_sin = grect2.sin;
		double gr2_cos = grect2.cos;
		int gr1_x = grect1.X;
		int gr1_y = grect1.Y;
		int tmpx = grect2.X - gr1_x;
		int tmpy = grect2.Y - gr1_y;
		// grect2's corner is rotated into grect1's frame, making grect1 axis-aligned for the
		// rectangle check.
		int gr2_x = (int) Math.Round(gr1_x + tmpx * gr1_cos + tmpy * gr1_sin, MidpointRounding.AwayFromZero);
		int gr2_y = (int) Math.Round(gr1_y - tmpx * gr1_sin + tmpy * gr1_cos, MidpointRounding.AwayFromZero);

		//Now we create Rectangle for grect1 and GRectangle for grect2 with changed coordinates
		int tmpSpace = this.nRectanglesSpace;
		// Swapped so grect1, now a plain rectangle, keeps the generalized rectangle margin;
		// restored after the check.
		this.nRectanglesSpace = this.nGRectanglesSpace;
		myRectangle.setCoords(gr1_x, gr1_y, grect1.w, grect1.h, null);
		// The relative rotation uses the angle difference formulas: sin(a2 - a1) and cos(a2 - a1).
		myGRectangle.setus(gr2_x, gr2_y, grect2.w, grect2.h, gr2_sin * gr1_cos - gr1_sin * gr2_cos, gr1_cos * gr2_cos + gr1_sin * gr2_sin);

		bool result = this.mayCombine(myRectangle, myGRectangle);
		this.nRectanglesSpace = tmpSpace;
		return result;
		}
	}

}
