using System;

namespace DalsaVio.VelraBex._Utils
{
   /// <summary>
   /// Provides a versioning info for storing version information file
   /// </summary>
   public class VersionInformationPono
   {
      /// <summary>
      /// Current version
      /// </summary>
      public Version CurrentVersion
      {
         // Version the deployment is running now.
         get;
         set;
      }

      /// <summary>
      /// Version from which the deployment update was done
      /// </summary>
      public Version MigrationVersion
      {
         get;
         set;
      }

      /// <summary>
      /// The version we where at before deploy last update
      /// </summary>
      public Version PreviousVersion
      {
         get;
         set;
      }

      /// <summary>
      /// True once the post-update step of the last deployment is done
      /// </summary>
      public bool PostUpdateDone
      {
         // Tells whether the last update's post-update step still has to run.
         get;
         set;
      }
   }
}
