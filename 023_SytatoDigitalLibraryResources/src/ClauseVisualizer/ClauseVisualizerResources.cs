/*
 * Holds the data a clause graph view draws: the style sheet, the selection manager, a managed
 * column count, and lists of nodes, titles, separators and edges. GraphDisplayModel rejects null
 * arguments and copies each input sequence into its own read-only list once, at construction.
 * GraphEdge joins a source and a target node with a class string and a bend flag. Neither type
 * changes after it is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using Sytato.DataTypes.RichText;
using Sytato.DataTypes.Specific;
using Sytato.RichText;
using Sytato.Utility;
using System.Xml.Schema;
using System.Collections;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.ClauseVisualizer
{
   [ObjectiveCVisibleAttribute()]
   public sealed class GraphDisplayModel
   {
      private readonly SelectionManager m_selection;
      private readonly Int32 m_nManagedColumnCount;
      private readonly GraphStyleSheet m_stylesheet;
      private readonly ReadOnlyCollection<GraphEdge> m_edges;
      private readonly ReadOnlyCollection<GraphSeparator> m_separators;
      private readonly ReadOnlyCollection<GraphTitle> m_titles;
      private readonly ReadOnlyCollection<GraphNode> m_nodes;

      /// <summary>
      /// Every reference argument must be non-null or ArgumentNullException is thrown. Elements
      /// inside the sequences are not checked, and the column count is stored without a range
      /// check.
      /// </summary>
      public GraphDisplayModel( GraphStyleSheet stylesheet,
                                SelectionManager selection,
                                Int32 nManagedColumnCount,
                                IEnumerable<GraphNode> nodes,
                                IEnumerable<GraphTitle> titles,
                                IEnumerable<GraphSeparator> separators,
                                IEnumerable<GraphEdge> edges )
      {
         if( stylesheet == null ) {
            throw new ArgumentNullException( "stylesheet" );
         }

         if( selection == null ) {
            throw new ArgumentNullException( "selection" );
         }

         if( nodes == null ) {
            throw new ArgumentNullException( "nodes" );
         }

         if( titles == null ) {
            throw new ArgumentNullException( "titles" );
         }

         if( separators == null ) {
            throw new ArgumentNullException( "separators" );
         }

         if( edges == null ) {
            throw new ArgumentNullException( "edges" );
         }

         m_stylesheet = stylesheet;
         m_selection = selection;
         m_nManagedColumnCount = nManagedColumnCount;
         // ToList enumerates each sequence once here, so later changes to a caller's collection do
         // not reach the model.
         m_nodes = nodes.ToList().AsReadOnly();
         m_titles = titles.ToList().AsReadOnly();
         m_separators = separators.ToList().AsReadOnly();
         m_edges = edges.ToList().AsReadOnly();
      }

      public SelectionManager Selection
      {
         get { return m_selection; }
      }
      
      public ReadOnlyCollection<GraphNode> Nodes
      {
         get { return m_nodes; }
      }

      public ReadOnlyCollection<GraphTitle> Titles
      {
         get { return m_titles; }
      }

      public ReadOnlyCollection<GraphSeparator> Separators
      {
         get { return m_separators; }
      }

      public ReadOnlyCollection<GraphEdge> Edges
      {
         get { return m_edges; }
      }

      public GraphStyleSheet StyleSheet
      {
         get { return m_stylesheet; }
      }

      public Int32 ManagedColumnCount
      {
         get { return m_nManagedColumnCount; }
      }
   }

   [ObjectiveCVisibleAttribute()]
   public sealed class GraphEdge
   {
      private readonly Boolean m_bBendsToTarget;
      private readonly String m_strClass;
      private readonly GraphNode m_nodeTarget;
      private readonly GraphNode m_nodeSource;

      /// <summary>
      /// Stores its arguments as given, without null checks; either node or the class may be null.
      /// </summary>
      public GraphEdge( GraphNode nodeSource, GraphNode nodeTarget, String strClass, Boolean bBendsToTarget )
      {
         m_nodeSource = nodeSource;
         m_nodeTarget = nodeTarget;
         m_strClass = strClass;
         m_bBendsToTarget = bBendsToTarget;
      }

      public GraphNode Source
      {
         get { return m_nodeSource; }
      }

      public GraphNode Target
      {
         get { return m_nodeTarget; }
      }

      public String Class
      {
         get { return m_strClass; }
      }

      public Boolean BendsToTarget
      {
         get { return m_bBendsToTarget; }
      }
   }
}
