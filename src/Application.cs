using System;
using System.Windows.Forms;
using Tao.FreeGlut;
using Tao.OpenGl;
using System.Diagnostics;

namespace cg
{
	/** This class provides the foundation for simulations. */
	abstract public class Application {
		protected Window _window;
		protected Time _time;
		Timer _timer=null;
		CgLibControl _openGLControl=null; //C# OpenGL control to draw.
		protected bool _isFirstUpdate;
		static Application _instance=null;
		
		/** Static initializer of Application instance. 
		 * NOTE: 
		 * 1. Initializes the Glut library.
		 * This MUST be done once per Application. Since we have a 
		 * static method that accesses the class before
		 * the constructor in some cases (e.g., AxisEntity), put
		 * the initialization in a static initializer.
		 * NOTE: Assumes Application.Glut.glutInit is called from one spot!
		 * 2. Set _instance=null;
		 */
		static Application(){
			_instance=null;
			Tao.FreeGlut.Glut.glutInit();
		}

		/** Protected: use GetApp. */
		public Application() {
			// Setup runs before _instance is assigned, so an override of Setup must not call
			// GetApp; it would throw on the first construction.
			Setup();
			// Protected: use GetApp method instead.
			_instance=this;
		}

		/** Construct an instance of the Application class. This constructor
		is designed to be called by its subclasses.
		The constructor loads the supplied properties, sets up a default 
		window and timer.  There is one instance attribute (_instance) used to return
		this singleton instance through 'GetApp'.
		@paran filename An ".properties" file containing Key=Value app properties.
		*/
		public Application(string propertiesFileName) {
			// Setup runs before the properties are loaded, so Setup and its overrides cannot read
			// values from the properties file.
			Setup();
			if(!(string.IsNullOrEmpty(propertiesFileName))){
				//Load properties.
				try{
					Properties p=Properties.Instance();
					p.Load(propertiesFileName);
				}
				catch(Exception e1) {
					DebugFile.WriteException(e1);
					// The exception is logged and rethrown, so _instance is left unassigned and
					// GetApp keeps throwing when loading fails.
					throw;
				}
			}
			
			// Protected: use GetApp method instead.
			_instance=this;
		}

		
		/** Use: Application.GetApp().GetWindow() to get the main Window object. 
		 * @return The current Application singleton.
		 */
		static public Application GetApp() {
			// _instance is assigned only at the end of a constructor, so this throws until a
			// subclass has been fully constructed.
			if(_instance==null)
				throw new CgLibException("Application not initialized.");
			return _instance;
		}

		/** Called in all constructors to do the initialization. */
		virtual protected void Setup() {
			//Now set up other things, timer window.
			_time=new Time();
			_time.last=0;
			_time.current=0;
			_time.elapsed=0;
			
			//Window.
			_window=new Window();
			_window.Caption="CgLib4Cs OpenGL Application";
			_window.X=100;
			_window.Y=100;
			_window.Width=632;
			_window.Height=446;
			
			// The display mode is kept as a single number, passed as it stands without named
			// flags.
			_window.DisplayMode=7435;
			_window.WindowState = FormWindowState.Normal;

			// The first OnUpdate clears this flag without notifying, because _time.last is still
			// zero then.
			_isFirstUpdate=true;
		}

		// Mainly used by CgLib internal code.
		/** Return the Application window object. */
		public Window GetWindow() {
			return _window;
		}

		// Methods that are overriden in derived classes.
		/** This method is called when the application is initialized.
		 * It calls the derived CreateEntities method in order to set up the 
		 * initial state of the simulation.  There it should create and
		 * install any Entities.
		 * This is the application's opportunity to do anything that it
		 * needs to do before the rendering begins.
		 */
		virtual public void OnInit() {
			//Shade model Flat or Smooth? Flat is default. Only affects GL_POINT, GL_LINE 
			//and GL_POLYGON. The Gourard shading model orGL_SMOOTH setting averages
			//the colors between adjacent vertices.
			Gl.glShadeModel(Gl.GL_SMOOTH);
			try{
				// Entities are created before Registry.Init, so Init sees every entity added in
				// CreateEntities.
				CreateEntities();
			}
			catch(Exception e1){
				DebugFile.WriteException(e1);
				throw;
			}
			
			Registry.Instance().Init(); //Call the only instance of the Registry.
		}

		/** Called periodically to update on Entity state.
		 * The main update loop. This is called in a gameloop like fashion.
		 * It calls Registry's update method. You may alternatively
		 * you could invoke the UpdateNotifier directly.
		 */
		virtual public void OnUpdate() {
			// The frame time is refreshed on every tick, including the first, so the second tick
			// measures only one interval.
			UpdateFrameTime();
			//We don't want to calculate the elapsed time on the first update--it will be zero or some
			//incorrect amount of time.
			if(_isFirstUpdate)
				_isFirstUpdate=false;
			else {
					
				UpdateNotifier un=UpdateNotifier.Instance();
				// Elapsed is in whole milliseconds, truncated; a tick under 1 ms passes 0.
				un.Notify(_time.elapsed);
			}
		}

		/** Application is supposed to redraw whatever comes in through
		 * the draw listeners. Here we will just clear the buffers and
		 * set up drawing. We will let the Registery deal out the draws.
		 */
		virtual public void OnDisplay() {
			//Sets the color used to clear the buffer to some gray.
			Gl.glClearColor(0.1f, 0.1f, 0.1f, 0);	

			//Clear them, allows new drawing.
			Gl.glClear(Tao.OpenGl.Gl.GL_COLOR_BUFFER_BIT | Tao.OpenGl.Gl.GL_DEPTH_BUFFER_BIT);
			
			//Turn on the 3D depth buffer.
			Tao.OpenGl.Gl.glEnable(Tao.OpenGl.Gl.GL_DEPTH_TEST); 
			// With LEQUAL, a fragment at the same depth as one already drawn still passes, so
			// redrawing coplanar geometry is not rejected.
			Tao.OpenGl.Gl.glDepthFunc(Tao.OpenGl.Gl.GL_LEQUAL);

			//1. Main drawing loop. This is active while the 3D buffer is on. 
			//If you are using blending in your code you will
			//probably, _ALWAYS_ want this here first during the draw, because
			//you will be using blending _after_ this draw.
			DrawNotifier dn=DrawNotifier.Instance();
			dn.Notify();

			//2. Now enter overlay drawing mode. You need to turn off the 3D buffer, 
			//and turn on the alpha blending.
			Tao.OpenGl.Gl.glDisable(Tao.OpenGl.Gl.GL_DEPTH_TEST);// turn off DEPTHBUFFER 
			// Overlays are drawn after the 3D pass with depth testing off, so they always land on
			// top of the scene.
			Tao.OpenGl.Gl.glEnable(Tao.OpenGl.Gl.GL_BLEND);// turn on alpha BLENDING	
			//Standard blending func.
			Tao.OpenGl.Gl.glBlendFunc(Tao.OpenGl.Gl.GL_SRC_ALPHA, Tao.OpenGl.Gl.GL_ONE_MINUS_SRC_ALPHA);
			//Change projection matrix for overlay drawings.
			SetOverlayProjection();
			//Drawing loop for the overlays--like debug text.
			DrawOverlayNotifier don=DrawOverlayNotifier.Instance();
			// Blending is left on only for the overlay pass and is turned off below, so the next
			// frame's 3D pass starts without blending.
			don.Notify();

			//Turn off blending. We are done.
			Tao.OpenGl.Gl.glDisable(Tao.OpenGl.Gl.GL_BLEND);

		}

		
		/** This method is called when the window changes shape. 
		 * It records the new size of the window. */
		virtual public void OnReshape(int w, int h) {
			_window.Width=w;
			_window.Height=h;
		}

		/** This method is called when each timer event occurs. */
		public void HandleUpdateEvent(object source, EventArgs e) {
			OnUpdate();
			OnDisplay();
			// Update runs before display on each tick, so the drawn frame reflects the state from
			// this same tick.
			_openGLControl.Refresh();
		}
		
		// Protected helpers.
		virtual protected void SetOverlayProjection(){
			//First configure with an orthographic overlay view.
			Tao.OpenGl.Gl.glMatrixMode(Tao.OpenGl.Gl.GL_PROJECTION);	// select The Projection Matrix
			Tao.OpenGl.Gl.glLoadIdentity();					// reset The Projection Matrix
			//Make (0,0) at lower left. Y is up. Window coordinates.
			Tao.OpenGl.Glu.gluOrtho2D(0.0, _window.Width, 0.0, _window.Height);
			Tao.OpenGl.Gl.glMatrixMode(Tao.OpenGl.Gl.GL_MODELVIEW);					// select The Modelview Matrix
			Tao.OpenGl.Gl.glLoadIdentity();					// Reset The Modelview Matrix
		}

		protected void UpdateFrameTime() {
			_time.last = _time.current;
			_time.current = System.DateTime.Now.Ticks;
			// Ticks are 100 ns each, so a difference of 160000 ticks gives 16 ms.
			_time.elapsed = (long)(new TimeSpan(_time.current - _time.last)).TotalMilliseconds;	// Calculate Elapsed Time
		}

		public void Run(int fps, System.Windows.Forms.Control parentControl) {
			System.Diagnostics.Debug.Assert(parentControl!=null, "The parent control cannot be null.");
			System.Diagnostics.Debug.Assert(parentControl.Controls!=null, "The parent control must be allowed to have child controls.");

			//Create new timer, subscribe to its event.
			_timer=new Timer();
			//Standard timer.
			_timer.Tick+=new EventHandler(this.HandleUpdateEvent);

			//Check divide by zero.
			if(fps!=0)
				_timer.Interval=(1000/fps);
			else
				_timer.Interval=10;
			

			//Initialize the C# OpenGL control and the timer control.
			if(_openGLControl==null) {
				_openGLControl=new CgLibControl();
				_openGLControl.Height=_window.Height;
				_openGLControl.Width=_window.Width;
				_openGLControl.Dock=DockStyle.Fill;
				
				//Put control on the windows form object.
				parentControl.Controls.Clear();
				parentControl.Controls.Add(_openGLControl);
			}

			_openGLControl.Focus();

			//Set up OpenGL drawing and lighting conditions.
			OnInit();
			// Reshape is called once by hand so the window size is set before the first tick.
			OnReshape(_window.Width, _window.Height);


			//Start up th application.
			_timer.Start();
		}
		
		/** \brief Add an entity to the registry. */
		protected void AddEntity(Entity entity) {
			if (entity != null)
			{
				Registry.Instance().add(entity);
			}
		}

		/** This is where the application creates the _initial_ entities in the registry. 
		 * You must override each of these, or you will get an exception!  Called
		 * in the OnInit method.
		 */
		abstract public void CreateEntities();

		/// \brief Called when application is shutting down
		virtual public void Shutdown() {
			// The timer stops first, so no tick reaches the application while it is torn down.
			if(_timer!=null)
				_timer.Stop();
			// The registry is cleaned next, then every notifier is emptied, so nothing keeps
			// references to removed entities.
			Registry.Instance().Cleanup();	// Cleanup registry and remove ALL entities	
			Properties.Instance().Cleanup();
			KeyBuffer.Instance().ClearBuffer();
			// Remove All Listeners from Notifiers

			DebugNotifier.Instance().RemoveAll();
			DrawNotifier.Instance().RemoveAll();
			DrawOverlayNotifier.Instance().RemoveAll();
			KeyboardEventNotifier.Instance().RemoveAll();
			MouseEventNotifier.Instance().RemoveAll();
			ReshapeEventNotifier.Instance().RemoveAll();
			UpdateNotifier.Instance().RemoveAll();
		}

		public void Dump() {
			Registry.Instance().Dump();
			DebugFile.NewLine();
		}
	}
}
