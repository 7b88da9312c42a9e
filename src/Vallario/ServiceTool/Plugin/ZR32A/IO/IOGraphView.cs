/*
 * Shows a list of IO graphs, one per IOGraphData item, and keeps their time base, resolution,
 * heights and scroll position in step. Assigning Data rebinds the list and resizes the graphs.
 * Commands switch between one merged graph and one graph per signal, or freeze updates.
 */
namespace Vallario.ServiceTool.Plugin.ZR32A.IO{using System;using System.Collections.ObjectModel;
using System.Linq;using System.Windows;using System.Windows.Controls;using System.Windows.Input;using System.Windows.Media;using System.Windows.Shapes;using System.Diagnostics;public partial
class IOGraphView:Window {readonly double[]predefinedResolutions;
public static RoutedCommand CloseCommand=new RoutedCommand();public static RoutedCommand MergeToggleCommand=new RoutedCommand();public static RoutedCommand FreezeToggleCommand=new RoutedCommand();
ObservableCollection<IOGraphData>data;double timeResolution;double timeBase;bool isMerged;bool isFrozen;
public ObservableCollection<IOGraphData>Data{get{return data;}set{data=value;OnDataChanged();}

}
public double TimeResolution{get{return
timeResolution;}set{if(timeResolution==value)return;
timeResolution=value;ApplyTimeResolution(false);}
}
public double TimeBase{get{return
timeBase;}set{if(timeBase==value)return;
timeBase=value;ApplyTimeBase();}
}
public bool IsMerged{get{return isMerged;}private set{
isMerged=value;}}public bool IsFrozen{get{return
isFrozen;}private
set{isFrozen=
value;}}
/// <summary>
/// Raising UpdateIndex is how each item is told to refresh; while frozen, nothing changes.
/// </summary>
public void UpdateSignals(){if(
Data!=null&& !IsFrozen){foreach(var
graphData in
Data)++graphData.UpdateIndex;}

}
public void Window_Loaded(object sender,RoutedEventArgs
e){UpdateGraphHeights();}public void Window_SizeChanged(object sender,SizeChangedEventArgs
e){UpdateGraphHeights();}
public void TimeResolutionUpDownBox_ValueChanged(object sender,
RoutedEventArgs e){ApplyTimeResolution(true);
}public void Graph_TimeScrollStepped
(object sender,RoutedEventArgs
e){IsFrozen=false;FreezeButton.Content=StringDecoder.DecodeBase64Unicode("RgByAGUAZQB6AGUA");
if(ScrollToggle.IsChecked!=true)return;var
graph=e.Source as IOGraph;if(graph!=null){var
timeScroll=graph.TimeScroll;foreach (var
graphData in Data){if(graphData!=graph.DataContext)
graphData.TimeScroll= timeScroll
;}}
}void CloseExecuted(object sender,ExecutedRoutedEventArgs
e){this.Close();
}void MergeToggleExecuted(object
sender,ExecutedRoutedEventArgs e){IsMerged=!IsMerged;MergeButton.Content= IsMerged?StringDecoder.DecodeBase64Unicode("UwBlAHAAYQByAGEAdABlACAAVgBpAGUAdwA="):StringDecoder.DecodeBase64Unicode("TQBlAHIAZwBlAGQAIABWAGkAZQB3AA==");
if (Data !=null&& Data.Count!= 0){
// All signals are flattened, then Data is replaced by one item holding them all or by one item per
// signal, each built with the current TimeBase and TimeResolution.
var
signals=Data.SelectMany(graphData=>graphData.Signals);if(IsMerged)Data=new
ObservableCollection<
IOGraphData>(){new IOGraphData(signals,TimeBase,TimeResolution)};else Data=new
ObservableCollection<IOGraphData>(
signals.Select(signal=>new IOGraphData(signal,TimeBase,TimeResolution)));UpdateGraphHeights();

}}
void FreezeToggleExecuted(object
sender,ExecutedRoutedEventArgs e){IsFrozen=!IsFrozen;FreezeButton.Content= IsFrozen?StringDecoder.DecodeBase64Unicode("VQBuAGYAcgBlAGUAegBlAA=="):StringDecoder.DecodeBase64Unicode("RgByAGUAZQB6AGUA") ;

}
void OnDataChanged()
{UpdateGraphHeights();GraphList.ItemsSource=Data;
}void ApplyTimeBase(){if(Data!=
null){foreach(var
graphData in Data)
graphData.TimeBase=(
TimeBase);}
UpdatePredefinedResolutions();
}void ApplyTimeResolution
(bool fromResolutionBox){if(isUpdatingResolution)return;
// Setting TimeResolution from the box re-enters here through the property setter; the flag makes
// that nested call return at once.
isUpdatingResolution=true;if(
fromResolutionBox){TimeResolution=ResolutionBox.CurrentValue;}else{ResolutionBox.CurrentValue=(TimeResolution);}

if(Data!=null){foreach(var
graphData in Data)
graphData.TimeResolution= (TimeResolution);
}isUpdatingResolution=false;}bool isUpdatingResolution;void UpdateGraphHeights
(){if(Data!=null&&Data.Count()>
0&&GraphList.ActualHeight>0)foreach(var
graphData in Data)graphData.WantedHeight = Math.Max(0,GraphList.ActualHeight / Data.Count() - 8);}void UpdatePredefinedResolutions
(){var
limit=Math.Floor(TimeBase*1400/9);ResolutionBox.PredefinedValues=predefinedResolutions.TakeWhile(resolution=>resolution<=limit).ToArray();}

}
}
