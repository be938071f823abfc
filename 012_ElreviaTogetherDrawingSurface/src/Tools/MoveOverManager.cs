using System;
using System.Collections;
using System.Windows.Forms;

namespace Elrevia.Together.DrawingSurface.Tools
{
	/// <summary>
	/// Turns the handles of the shape under the mouse on and off
	/// </summary>
	public class MoveOverManager
	{
		private HandlesTimer myOn;
		private HandlesTimer myOff;
		private IShape myPrevShape;
		private IDrawingView myView;
		
		public MoveOverManager(IDrawingView view)
		{
			myView = view;
			
			initTimers();
		}
		
		public void OnMove(MouseEventArgs evt, IShape shape)
		{
			if(myPrevShape != shape)
			{
				if(myPrevShape != null)
				{
					// A pending turn-on for the shape being left is cancelled, so its handles
					// never appear; otherwise a delayed turn-off is scheduled.
					if(myOn.Enabled && myOn.Shape == myPrevShape)
						myOn.Stop(); // Stop the myOn timer
					else
					{
						myOff.Stop(); // Stop myOff timer
						myOff.Shape = myPrevShape; // set the shape to the previous shape
						myOff.Start(); // And fire off myOff timer to repaint the previous shape with its handles off
					}
				}
				
				myPrevShape = shape;
				
				if(shape != null)
				{
					// Returning to a shape whose turn-off is still pending just cancels it,
					// leaving its handles on.
					if(myOff.Enabled && myOff.Shape == shape)
						myOff.Stop(); // Stop the myOff timer
					else
					{
						myOn.Stop(); // Stop myOn timer
						myOn.Shape = shape; // Set the current shape
						myOn.Start(); // And fire it off to repaint the current shape with its handles on
					}
					
				}
			}
			else if(shape != null)
			{
				// Same shape as before: forward the move to each handle tool and repaint once,
				// between willChange and changed.
				ArrayList handles = new ArrayList();
				shape.addHandles(handles);
				if(handles.Count > 0)
				{
					shape.willChange();
					foreach(IHandle handle in handles)
					{
						if(handle.Tool != null)
						{
							// In that way MoveManager for Tools could use an appropriate view
							handle.Tool.DrawingView = myView;
							handle.Tool.MouseMove(evt);
						}
					}
					shape.changed(ChangedEvents.AppearanceChanged);
				}
			}
		}
		
		/// <summary>
		/// Sends MouseLeave to every shape this manager may have touched, then replaces both timers
		/// so no stale shape survives.
		/// </summary>
		public void DeactivateHandles()
		{
			// Stop operations
			myOff.Stop();
			if(myOff.Shape != null)
			{
				HandlesTimer.processHandleOwnerEvent(myOff.Shape, HandleOwnerEvents.MouseLeave);
				myOff.Shape.changed(ChangedEvents.AppearanceChanged);
			}
			
			myOn.Stop();
			if(myOn.Shape != null)
			{
				HandlesTimer.processHandleOwnerEvent(myOn.Shape, HandleOwnerEvents.MouseLeave);
				myOn.Shape.changed(ChangedEvents.AppearanceChanged);
			}
			
			if(myPrevShape != null)
			{
				HandlesTimer.processHandleOwnerEvent(myPrevShape, HandleOwnerEvents.MouseLeave);
				myPrevShape.changed(ChangedEvents.AppearanceChanged);
				myPrevShape = null;
			}
			
			// Initialize all
			initTimers();
		}
		
		private void initTimers()
		{
			// Timers for turning on the handles.
			myOn = new HandlesTimer(myView, true);
			myOff = new HandlesTimer(myView, false);
		}
		
		public IShape PreviousShape
		{
			get
			{
				return this.myPrevShape;
			}
		}
	}
	
	/// <summary>
	/// One-shot timer: fires once after 30 ms and then sends MouseEnter or MouseLeave to the
	/// handles of its shape.
	/// </summary>
	internal class HandlesTimer : Timer
	{
		private IDrawingView myView;
		private IShape myShape;
		private bool myTurnedOn;
		
		public HandlesTimer(IDrawingView view)
		{
			myView = view;
			Interval = 30;
			
			Tick += new EventHandler(MoveOverTimer_Tick);
		}
		
		public HandlesTimer(IDrawingView view, bool turnedOn) : this(view)
		{
			TurnedOn = turnedOn;
		}
		
		private void MoveOverTimer_Tick(Object sender, EventArgs e) 
		{
			// Stopping first makes the timer fire only once per Start.
			Stop();
			HandleOwnerEvents hoe = myTurnedOn ? HandleOwnerEvents.MouseEnter : HandleOwnerEvents.MouseLeave;
			
			try
			{
				processHandleOwnerEvent(myShape, hoe);
			}
			catch
			{
			}
			
			// A turn-off timer forgets its shape after firing, which keeps MoveOverManager from
			// cancelling it later.
			if(!myTurnedOn)
				myShape = null;
		}
		
		public static void processHandleOwnerEvent(IShape shape, HandleOwnerEvents hoe)
		{
			ArrayList handles = new ArrayList();
			shape.addHandles(handles);
			
			if(handles.Count > 0)
			{
				shape.willChange();
				foreach(IHandle handle in handles)
				{
					handle.processOwnerEvent(hoe);
				}
				shape.changed(ChangedEvents.AppearanceChanged);
			}
		}
		
		public bool TurnedOn
		{
			set
			{
				myTurnedOn = value;
			}
		}
		
		public IShape Shape
		{
			get
			{
				return myShape;
			}
			set
			{
				myShape = value;
			}
		}
	}
}
