using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Lanviro.Plugin.Photoshop;
using System.Collections;

namespace Lanviro
{
	/// <summary>
	/// Summary description for Kernel32.
	/// </summary>
	public class Kernel32
	{
		public static uint LOAD_LIBRARY_AS_DATAFILE = 0x00000002;
		public static uint LOAD_WITH_ALTERED_SEARCH_PATH = 0x00000008;
		
		/// <summary>
		/// Copies dwcount bytes from source to dest; the two regions may overlap.
		/// </summary>
		[ System.Runtime.InteropServices.DllImport("kernel32.dll") ]
		public static extern bool RtlMoveMemory( IntPtr dest, IntPtr source, int dwcount );

		// pinvoke as we can't use void* as c# func params
		[ System.Runtime.InteropServices.DllImport("Invoke.dll", CharSet = CharSet.Unicode) ]
		public static extern void InvokeFunc(
			IntPtr funcPtr, 		//the pointer which stores function entry
			short selector, 			//selector passed to the plug-in
			ref AboutRecord about,		//AboutParam
			out int data,				//data, pointer to store return result
			ref short result 			//short* error, return value of the function
		);

		/// <summary>
		/// The caller owns filterRecord and it must stay valid for the whole call.
		/// </summary>
		[ System.Runtime.InteropServices.DllImport("Invoke.dll", CharSet = CharSet.Unicode) ]
		public static extern void InvokeFunc( 
			IntPtr funcPtr, 		//the pointer which stores function entry
			short selector, 			//selector passed to the plug-in
			IntPtr filterRecord,	//filter record
			out int data,				//data, pointer to store return result
			ref short result 			//short* error, return value of the function
			);

		// load dll
		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		static extern IntPtr LoadLibraryEx(string dllFilePath, IntPtr hFile, uint dwFlags);

		// free dll
		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		public static extern bool FreeLibrary(IntPtr dllPointer);

		/// <summary>
		/// The returned pointer stays usable until the matching GlobalUnlock.
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern IntPtr GlobalLock(IntPtr dllPointer);

		[DllImport("kernel32.dll")]
		public static extern void GlobalUnlock(IntPtr dllPointer);

		// filter to supply handler to EnumResourceNames
		[DllImport("kernel32.dll", EntryPoint = "EnumResourceNamesW", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern bool EnumResourceNamesStr(IntPtr hInstance, string lpType,
			EnumResNameProc enumFunc, IntPtr param);
		
		[DllImport("kernel32.dll", EntryPoint = "EnumResourceNamesW", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern bool EnumResourceNamesStr(IntPtr hInstance, string lpType,
			EnumResNameProc enumFunc, PSPlugIn psPlugIn);
		
		[DllImport("kernel32.dll", EntryPoint = "EnumResourceNamesW", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern bool EnumResourceNamesStr(IntPtr hInstance, string lpType,
			EnumResNameProc enumFunc, PSPlugInEntry psPlugInEntry);

		/// <summary>
		/// Used for numeric resource types such as RT_RCDATA, passed as an integer ID instead of a
		/// type name.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "EnumResourceNamesW", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern bool EnumResourceNamesID(IntPtr hInstance, uint lpType,
			EnumResNameProc enumFunc, IntPtr param);

		/// <summary>
		/// These four overloads let the name and the type each be passed as a string or as an
		/// integer ID in an IntPtr. With the default ANSI marshalling, string arguments go to
		/// FindResourceA.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError=true)]
		public static extern IntPtr FindResource(
			IntPtr hInstance, string lpName, IntPtr lpType);

		[DllImport("kernel32.dll", SetLastError=true)]
		public static extern IntPtr FindResource(
			IntPtr hInstance, IntPtr lpName, string lpType);

		[DllImport("kernel32.dll", SetLastError=true)]
		public static extern IntPtr FindResource(
			IntPtr hInstance, string lpName, string lpType);

		[DllImport("kernel32.dll", SetLastError=true)]
		public static extern IntPtr FindResource(
			IntPtr hInstance, IntPtr lpName, IntPtr lpType);

		[DllImport("kernel32.dll", SetLastError=true)]
		public static extern IntPtr LoadResource(IntPtr hInstance, IntPtr hResInfo);
		
		[DllImport("Kernel32.dll", SetLastError=true)]
		public static extern IntPtr LockResource(IntPtr hResData);

		// Get address of our filter function in the DLL file
		[DllImport("kernel32.dll", CharSet=CharSet.Ansi)]
		public static extern IntPtr GetProcAddress(
				IntPtr dllPointer,
				string functionName
			);

		public static bool IsIntResource(IntPtr val) 
		{
			// Values up to 65535 are integer resource IDs rather than string pointers. For
			// example, 10 is an ID and any larger value is read as the address of a string.
			return ((ulong)val.ToInt64()) <= 65535;
		}
		
		/// <summary>
		/// Throws NotSupportedException when val points to a string name instead of holding a
		/// numeric ID.
		/// </summary>
		public static uint GetResourceID(IntPtr val)
		{
			if (IsIntResource(val))
			{
				return (uint)val.ToInt32();
			}
			else
			{
				throw new NotSupportedException("value is not an ID!");
			}
		}

		/// <summary>
		/// Returns the decimal text of an ID (IntPtr 10 gives "10"); otherwise reads the UTF-16
		/// string at the pointer.
		/// </summary>
		public static string GetResourceName(IntPtr val)
		{
			if (IsIntResource(val))
			{
				return val.ToString();
			}
			else
			{
				return Marshal.PtrToStringUni(val);
			}
		}

		/// <summary>
		/// Converts the rawData obtained from a native WIN32 mem area to a ManagedObject of type overlayType
		/// </summary>
		/// <param name="rawData">raw data passed by reference</param>
		/// <param name="overlayType">the type to convert</param>
		/// <returns>a structure or null on failure</returns>
		public static object RawDataToObject(ref byte[] rawData, Type overlayType)
		{
			object result = null;
			// The array is pinned so the GC cannot move it while PtrToStructure reads from its
			// address. The finally block releases the handle even when PtrToStructure throws, and
			// that exception still reaches the caller.
			GCHandle rawDataHandle = GCHandle.Alloc(rawData, GCHandleType.Pinned);
			try
			{
				IntPtr pData = rawDataHandle.AddrOfPinnedObject();
				result = Marshal.PtrToStructure(pData, overlayType);
			}
			finally
			{
				rawDataHandle.Free();
			}
			return result;
		}

		public static IntPtr LoadWin32Library(string dllFilePath)
		{
			// With this flag, and a full path, the DLL's own directory is searched first for the
			// libraries it depends on.
			IntPtr dllPointer = LoadLibraryEx(dllFilePath, IntPtr.Zero, LOAD_WITH_ALTERED_SEARCH_PATH);

			if (dllPointer == IntPtr.Zero) 
			{
				// catch the error code
				int errorCode = Marshal.GetLastWin32Error();
				// The Win32 error code is put in the message text. show8BF catches this exception
				// type.
				throw new ApplicationException(string.Format("There was an error during dll loading : {0}, error - {1}", dllFilePath, errorCode));
			}
			return dllPointer;
		}

		/// <summary>
		/// A delegate to handle each resource found with this call
		/// </summary>
		/// <param name="hInstance"></param>
		/// <param name="lpType"></param>
		/// <param name="lpName"></param>
		/// <param name="param"></param>
		/// <returns>true indicates success and the resource should be checked other wise the code will stop resource checking</returns>
		public static bool Enum_names(
			IntPtr hInstance, 
			IntPtr lpType, 
			IntPtr lpName, 
			IntPtr param)
		{			
			// Callback run once for each PIPL resource name. It finds, loads and locks the
			// resource, parses it, looks up the entry point and calls it, showing a message box at
			// each step.
			MessageBox.Show("Type: " + GetResourceName(lpType));
			MessageBox.Show("Name: " + GetResourceName(lpName));
			IntPtr hResInfo;   
			// Looks up the enumerated name under the "PIPL" type string.
			if((hResInfo = FindResource(hInstance, lpName, "PIPL")) == IntPtr.Zero)
			{
				MessageBox.Show("wrong resource name or type");
			}
			else
			{	
				MessageBox.Show("findResource PIPL at " + hResInfo);
				IntPtr hResData;
				if ((hResData = LoadResource(hInstance, hResInfo)) == IntPtr.Zero)
				{
					MessageBox.Show("load resource failed");					
				}
				else
				{
					MessageBox.Show("loaded resource at " + hResData);
					IntPtr pResource;
					if ((pResource = LockResource(hResData)) == IntPtr.Zero)
					{
						MessageBox.Show("lock failed");
					}
					else
					{
						MessageBox.Show("lock succeed");
						//contains all entries parsed from .8bf file
						Hashtable pluginHashTable;
						
						//parse plugin resource as a hashtable
						pluginHashTable = Parser_8BF.Parse(pResource);
						
						if (pluginHashTable != null)
						{
							string info = "PiPL Info:\n";
							foreach (string key in pluginHashTable.Keys)
							{
								info += "\t" + key + " = " + pluginHashTable[key]+"\n";
							}
							MessageBox.Show(info);
						}
						
						// The entry point value must be a string. Leading and trailing dots are
						// removed, so ".Main." becomes "Main"; with no table or no entry point the
						// name is empty and the lookup fails.
						string strEntryPoint = pluginHashTable == null ? "" : ((string)pluginHashTable[Parser_8BF.ENTRYPOINT] ?? "").Trim(new char[]{'.'});
						IntPtr funcPtr = GetProcAddress(hInstance, strEntryPoint);
						if (funcPtr != IntPtr.Zero)
						{
							MessageBox.Show("Get entrypoint: "+ strEntryPoint + " at " + funcPtr);
						}
						else
						{
							MessageBox.Show("failed getting entrypoint "+ strEntryPoint);
							return true;
						}
						
						// Starts at 0, so a value the plug-in leaves unset reads back as 0.
						short error = 0;
						AboutRecord ar = new AboutRecord();
						int data;	//unused
						//invoke with some params
						// invokeFunc receives function pointer and function param
						
						InvokeFunc(funcPtr, 0, ref ar, out data, ref error);
						MessageBox.Show("result "+ error);
					}
				}
			}
			// Always returns true, so enumeration goes on to the next PIPL resource even after a
			// failure here.
			return true;
		}
		
		/// <summary>
		/// Loads the filter DLL, runs Enum_names for every resource of type "PIPL", then frees the
		/// DLL.
		/// </summary>
		public static void show8BF(string filterPath)
		{
			IntPtr dllHandle = IntPtr.Zero;
			EnumResNameProc  myNameProc = new EnumResNameProc(Enum_names);
			try
			{
				dllHandle = LoadWin32Library(filterPath);
				// call back on each resource item
				if (!Kernel32.EnumResourceNamesStr(dllHandle, "PIPL", myNameProc, IntPtr.Zero))
				{
					// The error code is valid here because the import sets SetLastError and
					// nothing runs in between.
					MessageBox.Show("error: " + Marshal.GetLastWin32Error());
				}	
			}
			catch(ApplicationException ex)
			{
				MessageBox.Show(ex.Message, "There was an error during dll loading", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Rethrows after showing the message, so the caller still sees the load failure.
				throw ex;
			}
			finally
			{
				// Function pointers taken from this handle are no longer valid after it is freed.
				if (dllHandle != IntPtr.Zero)
					FreeLibrary(dllHandle);
			}
		}
			
		/// <summary>
		/// Integer resource type IDs for EnumResourceNamesID and FindResource. Each group type is
		/// its base type plus 11 (cursor 1 gives 12, icon 3 gives 14), so no type 13 is listed.
		/// </summary>
		public static uint RT_CURSOR = 1;
		public static uint RT_BITMAP = 2;
		public static uint RT_ICON = 3;
		public static uint RT_MENU = 4;
		public static uint RT_DIALOG = 5;
		public static uint RT_STRING = 6;
		public static uint RT_FONTDIR = 7;
		public static uint RT_FONT = 8;
		public static uint RT_ACCELERATOR = 9;
		public static uint RT_RCDATA = 10;
		public static uint RT_MESSAGELIST = 11;
		public static uint RT_GROUP_CURSOR = 12;
		public static uint RT_GROUP_ICON = 14;

		
		// .8BF resource part
		
		// current PiPL version
		public static uint kCurrentPiPLVersion = 0;

		// PiPL property keys

		// For plug-in identification
		public static uint PIKindProperty = 0x6B696E64;  // "kind"

		// PowerPC code on Mac
		public static uint PIPowerPCCodeProperty = 0x70777063;  // "pwpc"
		/// <summary>
		/// Unlike the uint keys, which pack four ASCII characters with the first in the high byte
		/// ("kind" is 0x6B 0x69 0x6E 0x64, giving 0x6B696E64), this key and its neighbours are kept
		/// as strings.
		/// </summary>
		public static string PIPowerPCCarbonCodeProperty = "ppcb";
		public static string PIPowerPCMachOCodeProperty = "mach";
		// PowerPC code on Mac. Contains either:
		//						code fragment with file path in the Carbon file system, or
		//						code fragment with Mach-O bundle path.
		//				  Only the main() entry point is imported.
		public static string PICodeFragmentProperty = "frag";
		public static string PICarbonCodeFragmentProperty = "frgc"; 
		// PowerPC code on Mac. Contains code fragment with a file
		// path in the Carbon file system.  Only the main() entry point is imported.

		public static uint PIWin32X86CodeProperty = 0x77783836;  // "wx86"; x86 (PC 32 bit) code on Windows. 
		public static uint PIWin16X86CodeProperty = 0x66783836;	// "fx86"; x86 (PC 16 bit) code on Windows. 
		
		// For required host version and plug-in version:
		// This is an unsigned number composite from the major and minor version:
		//        ((major & 0xffff) << 16) | (minor & 0xffff)
		public static uint PIVersionProperty = 0x76657273;  // "vers"

		// For plug-in priority: 32 bit signed integer, optional.
		// The larger the value, the earlier the plug-in will run.
		public static uint PIPriorityProperty = 0x70727479;  // "prty"
		
		// For plug-in used by component plug-ins
		public static uint PIComponentProperty = 0x636D7074;  // "cmpt"
		
		// For supported image modes
		// This is an unsigned number composed from:
		//     ((flatGrayscaleHasAlpha & 0xff) << 24) |
		//     ((flatRGBHasAlpha & 0xff) << 16) |
		//     ((flatCMYKHasAlpha & 0xff) << 8) |
		//      (flatLabHasAlpha & 0xff)
		public static uint PIImageModesProperty = 0x6D6F6465;  // "mode"

		// For plug-in which has an optional plug-in name in
		// Enable menu item bytes carry name.
		// Useful for export filers which have file type name
		public static uint PIEnableInfoProperty = 0x656E626C;  // "enbl"

		// Allows other code to put scrap on the pasteboard
		// Default value is NOT set (meaning Scrap will be PURGEd)
		public static uint PIWantsScrapProperty = 0x776E7363;  // "wnsc"
		
		// Indicates (if set) that the plug-in understands host
		//   'binA' message calls, etc.
		public static uint PIFileBrowserAwareProperty = 0x66626177;  // "fbaw"
		
		// Indicates (if set) that the plug-in does not need an about box.
		// This causes the the host to ignore performing the 'abou' selector
		public static uint PINoAboutBoxProperty = 0x6E61626F;  // "nabo"
		
		// Indicates (if set) that the filter supports layers
		public static uint PIFilterLayerSupport = 0x66262679;  // "f&&y"
		
		// For plug-ins which must be hosted in a particular host
		// Requires that ENTIRE filename is given.
		public static uint PIRequiredHostProperty = 0x686F7374;  // "host"
		
		// For plug-in category
		public static uint PICategoryProperty = 0x63617467;  // "catg"
		public static uint PIZCategoryProperty = 0x7A636174;  // "zcat"
		
		// For plug-in name
		public static uint PINameProperty = 0x6E616D65;  // "name"
		public static uint PIZNameProperty = 0x7A6E616D;  // "znam"
		
		// For plug-in Progress text
		public static uint PIProgressTextProperty = 0x70726F67;  // "prog"
		public static uint PIZProgressTextProperty = 0x7A70726F;  // "zpro"
		
		// This is for the Photoshop Picker: It specifies the ID of the popup
		// menu item that represents the plug-in
		public static uint PIPickerIDProperty = 0x706E6D65;  // "pnme"
		
		// 68K FPU used if present in machine
		public static uint PI68KFPUCodeProperty = 0x36386670;  // "68fp"

		// For Solaris on SPARC
		public static uint PIUnixSPARCV7CodeProperty  = 0x75737037;  // "usp7"
		public static uint PIUnixSPARCV8CodeProperty  = 0x75737038;  // "usp8"
		public static uint PIUnixSPARCV9CodeProperty  = 0x75737039;  // "usp9"
		/// <summary>
		/// Static initializers run in textual order, so this copies V7's value, 0x75737037. Later
		/// assignments to the V7 field do not change it.
		/// </summary>
		public static uint PIUnixSPARCCodeProperty = PIUnixSPARCV7CodeProperty;
		
		// For Irix on MIPS
		public static uint PIUnixMIPSR3000CodeProperty  = 0x756D7233;  // "umr3"
		public static uint PIUnixMIPSR4000CodeProperty  = 0x756D7234;  // "umr4"
		public static uint PIUnixMIPSR400064BitCodeProperty = 0x756D3477;  // "um4w"
		public static uint PIUnixMIPSR8000CodeProperty = 0x756D7238;  // "umr8"
		/// <summary>
		/// Copies R3000's value, 0x756D7233, when the class is initialized. It does not follow
		/// later changes to that field.
		/// </summary>
		public static uint PIUnixMIPSCodeProperty = PIUnixMIPSR3000CodeProperty;
		
		// For load only and preferences only plug-ins
		public static string PILoadUnloadProperty = "piLU";
		
		public static string PIPreferencesProperty = "piPF";
	}
}
