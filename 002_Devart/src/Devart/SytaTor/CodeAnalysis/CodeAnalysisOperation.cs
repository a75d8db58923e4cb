/*
 * Runs code analysis of one query text as an asynchronous operation. DoWork reads the enabled
 * rules of the active profile, builds a parse tree from the text, creates one analyzer per rule
 * and walks the tree with all of them. Tree building reports progress 0–50 and the walk reports
 * 50–100. OnStart ties the progress target's cancellation to this operation, calls BeforeAnalysis
 * and starts progress; OnDone finishes progress and then calls AfterAnalysis. The progress target
 * may be null, so each use of it is guarded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Antlr4.Runtime.Tree;

using Devart.SytaTor.CodeAnalysis;
using Devart.Shell;
using Devart.Shell.Utils;
using ParseTreeAnalysis;
using AsyncOperation = Devart.Shell.Utils.AsyncOperation;
using ParseTreeWalker = ParseTreeAnalysis.ParseTreeWalker;

namespace Devart.SytaTor.CodeAnalysis
{
    internal class CodeAnalysisOperation : AsyncOperation
    {
        private IIocContainer container;
        private string queryText;
        private ICodeAnalysisContext analysisContext;
        private IProgressTarget progressTarget;

        public CodeAnalysisOperation(IIocContainer container, string text, ICodeAnalysisContext analysisContext, IProgressTarget progressTarget)
            : base(null)
        {
            this.name = "CodeAnalysisOperation";
            this.container = container;
            this.queryText = text;
            this.analysisContext = analysisContext;
            this.progressTarget = progressTarget;
        }

        /// <summary>
        /// With no progress target this is CancellationToken.None, which is never cancelled, so
        /// only Cancel on the operation itself can stop the work.
        /// </summary>
        private CancellationToken CancellationToken
        {
            get { return (this.progressTarget == null) ? CancellationToken.None : progressTarget.CancellationToken; }
        }

        protected override void OnStart(CancelEventArgs e)
        {
            base.OnStart(e);

            // A cancel on the progress target's token now also cancels the operation, so the
            // CancelRequested checks in DoWork can see it.
            this.CancellationToken.Register(() => base.Cancel());

            this.analysisContext.BeforeAnalysis();

            if (this.progressTarget != null)
                this.progressTarget.StartProgress(CodeAnalysisSR.AnalyzeTextMessage);
        }

        /// <summary>
        /// Progress is finished before AfterAnalysis runs, and the base handler runs last.
        /// </summary>
        protected override void OnDone(AsyncOperationEventArgs e)
        {
            if (this.progressTarget != null)
                this.progressTarget.FinishProgress();

            this.analysisContext.AfterAnalysis();

            base.OnDone(e);
        }

        protected override void DoWork()
        {
            var options = ServiceManager.Options;
            ProfileOptionGroup group = (ProfileOptionGroup)options.GetOptionGroup("CodeAnalysisProfiles");
            CodeAnalysisProfile activeProfile = (CodeAnalysisProfile)group.ActiveProfile;

            // Only rules whose Enabled flag is set are kept; the info argument is ignored.
            var enabledRules = activeProfile.GetRules((rule, info) => rule.Enabled);

            // Cancellation is checked between stages, so a cancel skips the parse and the walk
            // that have not started yet.
            if (CancelRequested)
                return;

            IParseTree parseTree = BuildParseTree(this.queryText, this.container, this.analysisContext, this.progressTarget);

            if (base.CancelRequested)
                return;

            var analyzers = CreateAnalyzers(enabledRules, this.analysisContext);

            ParseTreeWalker analyzerManager = new ParseTreeWalker(parseTree, this.CancellationToken);
            // The walker's 0–100 range is mapped onto 50–100, after tree building: a walk at 40
            // reports 50 + 20 = 70.
            EventHandler<ProgressEventArgs> progressChanged = (s, e) => SetProgress(50 + e.Progress / 2);

            analyzerManager.Progress += progressChanged;
            try
            {
                analyzerManager.Walk(analyzers);
            }
            finally
            {
                // Removing the handler in finally detaches it even when Walk throws.
                analyzerManager.Progress -= progressChanged;
            }
        }

        /// <summary>
        /// The list is sized to the rule count, but rules with no usable analyzer are skipped, so
        /// it can be shorter. Each analyzer is initialized with its rule and the context before it
        /// is added.
        /// </summary>
        private IList<ICodeAnalyzer> CreateAnalyzers(List<CodeAnalysisRule> rules, ICodeAnalysisContext analysisContext)
        {
            List<ICodeAnalyzer> analyzers = new List<ICodeAnalyzer>(rules.Count);

            for (int i = 0; i < rules.Count; i++)
            {
                CodeAnalysisRule aRule = rules[i];
                ICodeAnalyzer analyzer = CreateAnalyzer(aRule);

                if (analyzer != null)
                {
                    analyzer.Initialize(aRule, analysisContext);
                    analyzers.Add(analyzer);
                }
            }

            return analyzers;
        }

        /// <summary>
        /// Returns null when the rule has no AnalyzerType, the type has no public parameterless
        /// constructor, or the created object is not an ICodeAnalyzer.
        /// </summary>
        private ICodeAnalyzer CreateAnalyzer(CodeAnalysisRule aRule)
        {
            ICodeAnalyzer analyzer = null;

            if (aRule.AnalyzerType != null)
            {
                var ctor = aRule.AnalyzerType.GetConstructor(Type.EmptyTypes);

                if (ctor != null)
                    analyzer = ctor.Invoke(null) as ICodeAnalyzer;
            }

            return analyzer;
        }

        private IParseTree BuildParseTree(string queryText, IIocContainer container, ICodeAnalysisContext analysisContext, IProgressTarget progressTarget)
        {
            var builder = container.Resolve<ISyntaxTreeBuilder>();
            // Build progress of 0–100 is halved into 0–50: 60 is reported as 30.
            builder.Progress += (sender, e) => SetProgress(e.Progress / 2);
            // Each syntax error is reported as a finding of its own.
            builder.Error += (sender, e) => analysisContext.AddAnalysisUnit(new AnalysisUnit(e));

            return builder.BuildTree(queryText);            
        }

        private void SetProgress(long percent)
        {
            // The field is copied to a local, so the null check and the call use the same
            // reference.
            IProgressTarget target = this.progressTarget;

            if (target != null)
                target.SetProgress(percent);
        }

        private void SetMessage(string message)
        {
            IProgressTarget target = this.progressTarget;

            if (target != null)
                target.SetMessage(message);
        }
    }
}
