using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public static class TextureUtils {

	/// <summary>
	/// The int constructor casts to short, so coordinates outside -32768..32767 wrap.
	/// </summary>
	public struct Point {
		public short x;
		public short y;

		public Point(short aX, short aY) {
			x = aX;
			y = aY;
		}
		public Point(int aX, int aY) : this((short)aX, (short)aY) {}
	}

	/// <summary>
	/// Both axes are flipped: uv 0 maps to the last column or row, and 1 maps to 0. For example,
	/// width 256 and u 0.25 give floor(0.75*255) = 191. The components are whole numbers held as
	/// floats.
	/// </summary>
	public static Vector2 UVToTextureCoord(Vector2 uv, Texture2D tex) {
		return new Vector2 (Mathf.FloorToInt((1.0f - uv.x) * (tex.width - 1)), Mathf.FloorToInt((1.0f - uv.y) * (tex.height - 1)));
	}

	/// <summary>
	/// Nearest-neighbour upscale: each source pixel becomes a factor by factor block, so the result
	/// is factor times wider and taller. buffer.Length must be a multiple of bufferWidth.
	/// </summary>
	public static Color[] SampleUp(Color[] buffer, int bufferWidth, int factor) {
		Color[] buf = new Color[buffer.Length * factor * factor];
		int plusWidth = bufferWidth * factor;
		int countHeight = buf.Length / plusWidth;
		for (int bufInc=0, curY=0; curY<countHeight; curY++) {
			int start = curY * plusWidth;
			for (int curX=0; curX<plusWidth; curX++) {
				buf[curX+start] = buffer[bufInc];
				// The source index advances once every factor output columns.
				if ((curX+1)%factor == 0) bufInc++;
			}
			// Rewinds to the start of the same source row so it is repeated factor times. After
			// the last repeat the index is left at the next source row. With factor 2, output rows
			// 0 and 1 read source row 0, and rows 2 and 3 read source row 1.
			if ((curY+1)%factor != 0) bufInc-=bufferWidth;
		}
		return buf;
	}

	/// <summary>
	/// Box-filter downscale that averages each factor by factor block. Integer division drops
	/// trailing columns and rows that don't fill a whole block.
	/// </summary>
	public static Color[] SampleDown(Color[] buffer, int bufferWidth, int factor) {
		Color[] buf = new Color[(bufferWidth / factor) * (buffer.Length / bufferWidth / factor)];
		int Width = bufferWidth / factor;
		int Height = buf.Length / Width;
		for (int bufInc=0, y=0; y<Height; y++) {
			int bufIncLine = y * Width;
			for (int x=0; x<Width; x++) {
				try {
				// Index of the block's top-left source pixel.
				int index = x * factor + y * factor * bufferWidth;
				Color newColor = Color.clear;
				for (int k=0; k<factor; k++) for (int l=0; l<factor; l++)
					newColor += buffer[index + k + l*bufferWidth];
				// With factor 2, four pixels are summed and the total is scaled by 0.25.
				buf[x + bufIncLine] = newColor * (1.0f / (factor*factor));
				} catch (Exception) { Debug.Log("peng " + (x * factor + y * factor * bufferWidth) + " " + buffer.Length + "; " + (x + bufIncLine) + " " + buf.Length); }
			}
		}
		return buf;
	}

	/// <summary>
	/// Scanline fill of the 4-connected region whose colour equals the seed pixel's colour.
	/// </summary>
	public static void FloodFillArea(Color[] buffer, int bufferWidth, int aX, int aY, Color aFillColor) {
		int w = bufferWidth;
		int h = buffer.Length / bufferWidth;
		Color refCol = buffer[aX + aY * w];
		Queue<Point> nextPoints = new Queue<Point>();
		nextPoints.Enqueue(new Point(aX, aY));
		while(nextPoints.Count > 0) {
			Point curPoint = nextPoints.Dequeue();
			for(int i = curPoint.x ; i < w ; i++) {
				Color curColor = buffer[i + curPoint.y * w];

				// A pixel that already holds the fill colour ends the run. If the seed already has
				// the fill colour, the call changes nothing. Recolouring also serves as the
				// visited mark, so points queued more than once are not filled twice.
				if(curColor != refCol || curColor == aFillColor) break;
				
				buffer[i + curPoint.y * w] = aFillColor;
				
				// Neighbours above and below are queued for every pixel, so one point may be
				// queued many times. Repeat entries stop at once because the pixel no longer
				// matches.
				if(curPoint.y + 1 < h) {
					curColor = buffer[i + curPoint.y * w + w];
					if(curColor == refCol && curColor != aFillColor) {
						nextPoints.Enqueue(new Point(i, curPoint.y + 1));
					}
				}
				if(curPoint.y-1 >= 0) {
					curColor = buffer[i + curPoint.y * w - w];
					if(curColor == refCol && curColor != aFillColor) {
						nextPoints.Enqueue(new Point(i, curPoint.y - 1));
					}
				}
			}
			// The left run starts one pixel left of the seed, which the right run has already
			// filled.
			for(int i = curPoint.x - 1; i >= 0 ; --i) {
				Color curColor = buffer[i + curPoint.y * w];

				if(curColor != refCol || curColor == aFillColor) break;
				
				buffer[i + curPoint.y * w] = aFillColor;
				
				if(curPoint.y + 1 < h) {
					curColor = buffer[i + curPoint.y * w + w];
					if(curColor == refCol && curColor != aFillColor) {
						nextPoints.Enqueue(new Point(i, curPoint.y + 1));
					}
				}
				if(curPoint.y-1 >= 0) {
					curColor = buffer[i + curPoint.y * w - w];
					if(curColor == refCol && curColor != aFillColor) {
						nextPoints.Enqueue(new Point(i, curPoint.y - 1));
					}
				}
			}
		}
	}

	/// <summary>
	/// Fills everything 4-connected to the seed, up to pixels exactly equal to aBorderColor.
	/// pixelAdded marks visited pixels because the fill colour may match other pixels, so
	/// recolouring cannot serve as the mark. A seed on the border colour fills nothing.
	/// </summary>
	public static void FloodFillBorder(Color[] buffer, int bufferWidth, int aX, int aY, Color aFillColor, Color aBorderColor) {
		int w = bufferWidth;
		int h = buffer.Length / bufferWidth;
		byte[] pixelAdded = new byte[buffer.Length];

		Color refCol = aBorderColor;
		// A seed on the border fills nothing.
		if(buffer[aX + aY * w] == refCol) return;

		Queue<Point> nextPoints = new Queue<Point>();
		nextPoints.Enqueue(new Point(aX, aY));
		while(nextPoints.Count > 0) {
			Point curPoint = nextPoints.Dequeue();
			for(int i = curPoint.x ; i < w ; i++) {
				if(pixelAdded[i + curPoint.y * w] > 0 || buffer[i + curPoint.y * w] == refCol) break;
				buffer[i + curPoint.y * w] = aFillColor;
				pixelAdded[i + curPoint.y * w] = 1;

				if(curPoint.y + 1 < h) {
					if(pixelAdded[i + curPoint.y * w + w] == 0 && buffer[i + curPoint.y * w + w] != refCol) {
						nextPoints.Enqueue(new Point(i, curPoint.y + 1));
					}
				}
				if(curPoint.y-1 >= 0) {
					if(pixelAdded[i + curPoint.y * w - w] == 0 && buffer[i + curPoint.y * w - w] != refCol) {
						nextPoints.Enqueue(new Point(i, curPoint.y - 1));
					}
				}
			}
			for(int i = curPoint.x - 1 ; i >= 0 ; --i) {
				if(pixelAdded[i + curPoint.y * w] > 0 || buffer[i + curPoint.y * w] == refCol) break;
				buffer[i + curPoint.y * w] = aFillColor;
				pixelAdded[i + curPoint.y * w] = 1;
				
				if(curPoint.y + 1 < h) {
					if(pixelAdded[i + curPoint.y * w + w] == 0 && buffer[i + curPoint.y * w + w] != refCol) {
						nextPoints.Enqueue(new Point(i, curPoint.y + 1));
					}
				}
				if(curPoint.y-1 >= 0) {
					if(pixelAdded[i + curPoint.y * w - w] == 0 && buffer[i + curPoint.y * w - w] != refCol) {
						nextPoints.Enqueue(new Point(i, curPoint.y - 1));
					}
				}
			}
		}
	}

	/// <summary>
	/// Borders are read from readBuffer while writes go into buffer, so writes never change what
	/// counts as border. readBuffer must be at least as long as buffer and share its width.
	/// </summary>
	public static void FloodFillBorderSpecial(Color[] buffer, Color[] readBuffer, int bufferWidth, int aX, int aY, Color aFillColor, Color aBorderColor) {
		int w = bufferWidth;
		int h = buffer.Length / bufferWidth;
		byte[] pixelAdded = new byte[buffer.Length];
		
		Color refCol = aBorderColor;
		// A seed on the border fills nothing.
		if(readBuffer[aX + aY * w] == refCol) return;

		Queue<Point> nextPoints = new Queue<Point>();
		nextPoints.Enqueue(new Point(aX, aY));
		while(nextPoints.Count > 0) {
			Point curPoint = nextPoints.Dequeue();
			for(int i = curPoint.x ; i < w ; i++) {
				if(pixelAdded[i + curPoint.y * w] > 0 || readBuffer[i + curPoint.y * w] == refCol) break;
				buffer[i + curPoint.y * w] = aFillColor;
				pixelAdded[i + curPoint.y * w] = 1;
				
				if(curPoint.y + 1 < h) {
					if(pixelAdded[i + curPoint.y * w + w] == 0 && readBuffer[i + curPoint.y * w + w] != refCol) {
						nextPoints.Enqueue(new Point(i, curPoint.y + 1));
					}
				}
				if(curPoint.y-1 >= 0) {
					if(pixelAdded[i + curPoint.y * w - w] == 0 && readBuffer[i + curPoint.y * w - w] != refCol) {
						nextPoints.Enqueue(new Point(i, curPoint.y - 1));
					}
				}
			}
			for(int i = curPoint.x - 1 ; i >= 0 ; --i) {
				if(pixelAdded[i + curPoint.y * w] > 0 || readBuffer[i + curPoint.y * w] == refCol) break;
				buffer[i + curPoint.y * w] = aFillColor;
				pixelAdded[i + curPoint.y * w] = 1;
				
				if(curPoint.y + 1 < h) {
					if(pixelAdded[i + curPoint.y * w + w] == 0 && readBuffer[i + curPoint.y * w + w] != refCol) {
						nextPoints.Enqueue(new Point(i, curPoint.y + 1));
					}
				}
				if(curPoint.y-1 >= 0) {
					if(pixelAdded[i + curPoint.y * w - w] == 0 && readBuffer[i + curPoint.y * w - w] != refCol) {
						nextPoints.Enqueue(new Point(i, curPoint.y - 1));
					}
				}
			}
		}
	}

	/// <summary>
	/// Integer Bresenham line; both endpoints are drawn. dx and dy are doubled so the half-pixel
	/// start term stays an integer. Nothing is clipped, so every point must lie inside the buffer.
	/// For example, (0,0) to (4,2) plots (0,0), (1,1), (2,1), (3,2), (4,2).
	/// </summary>
	public static void DrawLine(Color[] buffer, int bufferWidth, int x0, int y0, int x1, int y1, Color col) {
		int dy = y1 - y0;
		int dx = x1 - x0;
		int stepx, stepy;
		
		if (dy < 0) { dy = -dy;  stepy = -1; } else { stepy = 1; }
		if (dx < 0) { dx = -dx;  stepx = -1; } else { stepx = 1; }
		dy <<= 1;
		dx <<= 1;
		
		buffer[x0+y0 * bufferWidth] = col;
		int fraction;
		if (dx > dy) {
			// fraction starts at dy minus half of dx, which is the midpoint test for the first
			// step.
			fraction = dy - (dx >> 1);
			while (x0 != x1) {
				if (fraction >= 0) {
					y0 += stepy;
					fraction -= dx;
				}
				x0 += stepx;
				fraction += dy;
				buffer[x0 + y0 * bufferWidth] = col;
			}
		} else {
			fraction = dx - (dy >> 1);
			while (y0 != y1) {
				if (fraction >= 0) {
					x0 += stepx;
					fraction -= dy;
				}
				y0 += stepy;
				fraction += dx;
				buffer[x0 + y0 * bufferWidth] = col;
			}
		}
	}

	/// <summary>
	/// Bresenham line plus two copies shifted by (x2,y2) and by twice that offset. The start pixel
	/// gets no copies.
	/// </summary>
	public static void DrawLine(Color[] buffer, int bufferWidth, int x0, int y0, int x1, int y1, int x2, int y2, Color col, Color col2, Color col3) {
		int dy = y1 - y0;
		int dx = x1 - x0;
		int stepx = 1, stepy = 1;
		
		// The offset's sign flips with the step direction, so the copies stay on the same side
		// relative to the direction of travel.
		if (dy < 0) { dy = -dy;  stepy = -1; y2 = -y2; }
		if (dx < 0) { dx = -dx;  stepx = -1; x2 = -x2; }
		dy <<= 1;
		dx <<= 1;
		
		buffer[x0+y0 * bufferWidth] = col;
		int fraction;
		if (dx > dy) {
			fraction = dy - (dx >> 1);
			while (x0 != x1) {
				if (fraction >= 0) {
					y0 += stepy;
					fraction -= dx;
				}
				x0 += stepx;
				fraction += dy;
				buffer[x0 + y0 * bufferWidth] = col;
				buffer[x0 + x2 + (y0 + y2) * bufferWidth] = col2;
				buffer[x0 + x2 + x2 + (y0 + y2 + y2) * bufferWidth] = col3;
			}
		} else {
			fraction = dx - (dy >> 1);
			while (y0 != y1) {
				if (fraction >= 0) {
					x0 += stepx;
					fraction -= dy;
				}
				y0 += stepy;
				fraction += dx;
				buffer[x0 + y0 * bufferWidth] = col;
				buffer[x0 + x2 + (y0 + y2) * bufferWidth] = col2;
				buffer[x0 + x2 + x2 + (y0 + y2 + y2) * bufferWidth] = col3;
			}
		}
	}

	/// <summary>
	/// Each plotted pixel is appended to usedIndices as an x, y pair rather than a flat index, so
	/// five pixels add ten entries.
	/// </summary>
	public static void DrawLine(Color[] buffer, List<int> usedIndices, int bufferWidth, int x0, int y0, int x1, int y1, Color col) {
		int dy = y1 - y0;
		int dx = x1 - x0;
		int stepx, stepy;
		
		if (dy < 0) { dy = -dy;  stepy = -1; } else { stepy = 1; }
		if (dx < 0) { dx = -dx;  stepx = -1; } else { stepx = 1; }
		dy <<= 1;
		dx <<= 1;
		
		buffer[x0+y0 * bufferWidth] = col;
		usedIndices.Add(x0); usedIndices.Add(y0);
		int fraction;
		if (dx > dy) {
			fraction = dy - (dx >> 1);
			while (x0 != x1) {
				if (fraction >= 0) {
					y0 += stepy;
					fraction -= dx;
				}
				x0 += stepx;
				fraction += dy;
				buffer[x0 + y0 * bufferWidth] = col;
				usedIndices.Add(x0); usedIndices.Add(y0);
			}
		} else {
			fraction = dx - (dy >> 1);
			while (y0 != y1) {
				if (fraction >= 0) {
					x0 += stepx;
					fraction -= dy;
				}
				y0 += stepy;
				fraction += dx;
				buffer[x0 + y0 * bufferWidth] = col;
				usedIndices.Add(x0); usedIndices.Add(y0);
			}
		}
	}

	/// <summary>
	/// Antialiased line that writes only alpha; RGB is always black. Endpoints are swapped so Y
	/// only increases, so either endpoint order plots the same pixels. Nothing is clipped, so every
	/// pixel, including each paired pixel beside the line, must lie inside the buffer.
	/// </summary>
	public static void DrawAntialiasedLine(Color[] buffer, int bufferWidth, int X0, int Y0, int X1, int Y1, byte BaseColor, short NumLevels, ushort IntensityBits) {
		ushort IntensityShift, ErrorAdj, ErrorAcc;
		ushort ErrorAccTemp, Weighting, WeightingComplementMask;
		int DeltaX, DeltaY, Temp, XDir;
		
		/* Make sure the line runs top to bottom */
		if (Y0 > Y1) { Temp = Y0; Y0 = Y1; Y1 = Temp; Temp = X0; X0 = X1; X1 = Temp; }
		
		// Draw the initial pixel, which is always exactly intersected by the line and so needs no weighting
		buffer[X0 + Y0 * bufferWidth] = new Color32(0, 0, 0, BaseColor);
		
		if ((DeltaX = X1 - X0) >= 0) {
			XDir = 1;
		} else {
			XDir = -1;
			DeltaX = -DeltaX; /* make DeltaX positive */
		}
		/* Special-case horizontal, vertical, and diagonal lines, which
		   require no weighting because they go right through the center of every pixel */
		if ((DeltaY = Y1 - Y0) == 0) {
			/* Horizontal line */
			while (DeltaX-- != 0) {
				X0 += XDir;
				buffer[X0 + Y0 * bufferWidth] = new Color32(0, 0, 0, BaseColor);
			}
			return;
		}
		if (DeltaX == 0) {
			/* Vertical line */
			do {
				Y0++;
				buffer[X0 + Y0 * bufferWidth] = new Color32(0, 0, 0, BaseColor);
			} while (--DeltaY != 0);
			return;
		}
		if (DeltaX == DeltaY) {
			/* Diagonal line */
			do {
				X0 += XDir;
				Y0++;
				buffer[X0 + Y0 * bufferWidth] = new Color32(0, 0, 0, BaseColor);
			} while (--DeltaY != 0);
			return;
		}
		/* Line is not horizontal, diagonal, or vertical */
		ErrorAcc = 0;  /* initialize the line error accumulator to 0 */
		/* # of bits by which to shift ErrorAcc to get intensity level */
		IntensityShift = (ushort)(16 - IntensityBits);
		/* Mask used to flip all bits in an intensity weighting, producing the
		   result (1 - intensity weighting) */
		WeightingComplementMask = (ushort)(NumLevels - 1);
		/* Is this an X-major or Y-major line? */
		if (DeltaY > DeltaX) {
			/* Y-major line; calculate 16-bit fixed-point fractional part of a
			   pixel that X advances each time Y advances 1 pixel, truncating the
			   result so that we won't overrun the endpoint along the X axis */
			ErrorAdj = (ushort)(((ulong)DeltaX << 16) / (ulong)DeltaY);
			/* Draw all pixels other than the first and last */
			while (--DeltaY != 0) {
				// ErrorAdj example: DeltaX 3 and DeltaY 8 give (3<<16)/8 = 0x6000, which is 3/8 of
				// a pixel per row.
				ErrorAccTemp = ErrorAcc;   /* remember currrent accumulated error */
				ErrorAcc += ErrorAdj; /* calculate error for next pixel */
				// ErrorAcc is a 16-bit ushort, so adding ErrorAdj wraps. A result no larger than
				// before means the sum carried past one whole pixel, and the minor axis steps
				// once. With ErrorAdj 0x6000 the values are 0x6000, 0xC000, then 0x2000, which
				// wraps and advances X.
				if (ErrorAcc <= ErrorAccTemp) {
					/* The error accumulator turned over, so advance the X coord */
					X0 += XDir;
				}
				Y0++; /* Y-major, so always advance Y */
				/* The IntensityBits most significant bits of ErrorAcc give us the
				   intensity weighting for this pixel, and the complement of the
				   weighting for the paired pixel */
				Weighting = (ushort)(ErrorAcc >> IntensityShift);
				// Weighting is the top IntensityBits bits of ErrorAcc, so it runs from 0 to
				// 2^IntensityBits-1. XOR with NumLevels-1 gives its complement only when NumLevels
				// equals 2^IntensityBits. With 4 bits, 16 levels and ErrorAcc 0x9000, this pixel
				// gets 9 and the paired pixel gets 6. The byte cast wraps, so BaseColor plus
				// NumLevels-1 must stay within 255.
				buffer[X0 + Y0 * bufferWidth] = new Color32(0, 0, 0, (byte)(BaseColor + Weighting));
				// The paired pixel is one column further along XDir, the side the line drifts
				// toward.
				buffer[X0 + XDir + Y0 * bufferWidth] = new Color32(0, 0, 0, (byte)(BaseColor + (Weighting ^ WeightingComplementMask)));
			}
			/* Draw the final pixel, which is always exactly intersected by the line
			   and so needs no weighting */
			buffer[X1 + Y1 * bufferWidth] = new Color32(0, 0, 0, BaseColor);
			return;
		}
		/* It's an X-major line; calculate 16-bit fixed-point fractional part of a
		   pixel that Y advances each time X advances 1 pixel, truncating the
		   result to avoid overrunning the endpoint along the X axis */
		ErrorAdj = (ushort)(((ulong)DeltaY << 16) / (ulong)DeltaX);
		/* Draw all pixels other than the first and last */
		while (--DeltaX != 0) {
			ErrorAccTemp = ErrorAcc; /* remember currrent accumulated error */
			ErrorAcc += ErrorAdj;    /* calculate error for next pixel */
			if (ErrorAcc <= ErrorAccTemp) {
				/* The error accumulator turned over, so advance the Y coord */
				Y0++;
			}
			X0 += XDir; /* X-major, so always advance X */
			/* The IntensityBits most significant bits of ErrorAcc give us the
			   intensity weighting for this pixel, and the complement of the
			   weighting for the paired pixel */
			Weighting = (ushort)(ErrorAcc >> IntensityShift);
			buffer[X0 + Y0 * bufferWidth] = new Color32(0, 0, 0, (byte)(BaseColor + Weighting));
			// The paired pixel is one row below, the direction Y advances.
			buffer[X0 + (Y0 + 1) * bufferWidth] = new Color32(0, 0, 0, (byte)(BaseColor + (Weighting ^ WeightingComplementMask)));
		}
		/* Draw the final pixel, which is always exactly intersected by the line
		   and so needs no weighting */
		buffer[X1 + Y1 * bufferWidth] = new Color32(0, 0, 0, BaseColor);
	}

	/// <summary>
	/// A pixel is written only when its current alpha, scaled to 0..255, is above the new value.
	/// Where lines overlap, the lower alpha is kept.
	/// </summary>
	public static void DrawAntialiasedLineDarker(Color[] buffer, int bufferWidth, int X0, int Y0, int X1, int Y1, byte BaseColor, short NumLevels, ushort IntensityBits) {
	ushort IntensityShift, ErrorAdj, ErrorAcc;
	ushort ErrorAccTemp, Weighting, WeightingComplementMask;
	int DeltaX, DeltaY, Temp, XDir;
	
	/* Make sure the line runs top to bottom */
	if (Y0 > Y1) { Temp = Y0; Y0 = Y1; Y1 = Temp; Temp = X0; X0 = X1; X1 = Temp; }
	
	// Draw the initial pixel, which is always exactly intersected by the line and so needs no weighting
		if(buffer[X0 + Y0 * bufferWidth].a*255 > BaseColor)
			buffer[X0 + Y0 * bufferWidth] = new Color32(0, 0, 0, BaseColor);
	
	if ((DeltaX = X1 - X0) >= 0) {
		XDir = 1;
	} else {
		XDir = -1;
		DeltaX = -DeltaX; /* make DeltaX positive */
	}
	/* Special-case horizontal, vertical, and diagonal lines, which
	   require no weighting because they go right through the center of every pixel */
	if ((DeltaY = Y1 - Y0) == 0) {
		/* Horizontal line */
		while (DeltaX-- != 0) {
			X0 += XDir;
			// Color.a runs from 0 to 1, so multiplying by 255 puts it on the same scale as
			// BaseColor.
			if(buffer[X0 + Y0 * bufferWidth].a*255 > BaseColor)
				buffer[X0 + Y0 * bufferWidth] = new Color32(0, 0, 0, BaseColor);
		}
		return;
	}
	if (DeltaX == 0) {
		/* Vertical line */
		do {
			Y0++;
			if(buffer[X0 + Y0 * bufferWidth].a*255 > BaseColor)
				buffer[X0 + Y0 * bufferWidth] = new Color32(0, 0, 0, BaseColor);
		} while (--DeltaY != 0);
		return;
	}
	if (DeltaX == DeltaY) {
		/* Diagonal line */
		do {
			X0 += XDir;
			Y0++;
			if(buffer[X0 + Y0 * bufferWidth].a*255 > BaseColor)
				buffer[X0 + Y0 * bufferWidth] = new Color32(0, 0, 0, BaseColor);
		} while (--DeltaY != 0);
		return;
	}
	/* Line is not horizontal, diagonal, or vertical */
	ErrorAcc = 0;  /* initialize the line error accumulator to 0 */
	/* # of bits by which to shift ErrorAcc to get intensity level */
	IntensityShift = (ushort)(16 - IntensityBits);
	/* Mask used to flip all bits in an intensity weighting, producing the
	   result (1 - intensity weighting) */
	WeightingComplementMask = (ushort)(NumLevels - 1);
	/* Is this an X-major or Y-major line? */
	if (DeltaY > DeltaX) {
		/* Y-major line; calculate 16-bit fixed-point fractional part of a
		   pixel that X advances each time Y advances 1 pixel, truncating the
		   result so that we won't overrun the endpoint along the X axis */
		ErrorAdj = (ushort)(((ulong)DeltaX << 16) / (ulong)DeltaY);
		/* Draw all pixels other than the first and last */
		while (--DeltaY != 0) {
			ErrorAccTemp = ErrorAcc;   /* remember currrent accumulated error */
			ErrorAcc += ErrorAdj; /* calculate error for next pixel */
			if (ErrorAcc <= ErrorAccTemp) {
				/* The error accumulator turned over, so advance the X coord */
				X0 += XDir;
			}
			Y0++; /* Y-major, so always advance Y */
			/* The IntensityBits most significant bits of ErrorAcc give us the
			   intensity weighting for this pixel, and the complement of the
			   weighting for the paired pixel */
			Weighting = (ushort)(ErrorAcc >> IntensityShift);
			if(buffer[X0 + Y0 * bufferWidth].a*255 > BaseColor + Weighting)
				buffer[X0 + Y0 * bufferWidth] = new Color32(0, 0, 0, (byte)(BaseColor + Weighting));
			if(buffer[X0+XDir + Y0 * bufferWidth].a*255 > BaseColor + (Weighting ^ WeightingComplementMask))
				buffer[X0 + XDir + Y0 * bufferWidth] = new Color32(0, 0, 0, (byte)(BaseColor + (Weighting ^ WeightingComplementMask)));
		}
		/* Draw the final pixel, which is always exactly intersected by the line
		   and so needs no weighting */
		if(buffer[X1 + Y1 * bufferWidth].a*255 > BaseColor)
			buffer[X1 + Y1 * bufferWidth] = new Color32(0, 0, 0, BaseColor);
		return;
	}
	/* It's an X-major line; calculate 16-bit fixed-point fractional part of a
	   pixel that Y advances each time X advances 1 pixel, truncating the
	   result to avoid overrunning the endpoint along the X axis */
	ErrorAdj = (ushort)(((ulong)DeltaY << 16) / (ulong)DeltaX);
	/* Draw all pixels other than the first and last */
	while (--DeltaX != 0) {
		ErrorAccTemp = ErrorAcc; /* remember currrent accumulated error */
		ErrorAcc += ErrorAdj;    /* calculate error for next pixel */
		if (ErrorAcc <= ErrorAccTemp) {
			/* The error accumulator turned over, so advance the Y coord */
			Y0++;
		}
		X0 += XDir; /* X-major, so always advance X */
		/* The IntensityBits most significant bits of ErrorAcc give us the
		   intensity weighting for this pixel, and the complement of the
		   weighting for the paired pixel */
		Weighting = (ushort)(ErrorAcc >> IntensityShift);
		if(buffer[X0 + Y0 * bufferWidth].a*255 > BaseColor + Weighting)
			buffer[X0 + Y0 * bufferWidth] = new Color32(0, 0, 0, (byte)(BaseColor + Weighting));
		if(buffer[X0 + (Y0 + 1) * bufferWidth].a*255 > BaseColor + (Weighting ^ WeightingComplementMask))
			buffer[X0 + (Y0 + 1) * bufferWidth] = new Color32(0, 0, 0, (byte)(BaseColor + (Weighting ^ WeightingComplementMask)));
	}
	/* Draw the final pixel, which is always exactly intersected by the line
	   and so needs no weighting */
	if(buffer[X1 + Y1 * bufferWidth].a*255 > BaseColor)
		buffer[X1 + Y1 * bufferWidth] = new Color32(0, 0, 0, BaseColor);
}
}
